/*
 * Sends analytics events to Firebase Analytics once a FirebaseApp reference is held. If the shared
 * Firebase initializer has already finished, Init takes the default app right away. Otherwise it
 * subscribes to the initializer's success and failure events and starts it, and the success
 * callback unsubscribes both before taking the app. Each event's data is turned into Firebase
 * parameters by value type. Events with more than 25 entries are trimmed from the end, while a
 * fixed set of keys is always kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Firebase;
using Firebase.Analytics;
using SELNOMEX.Analytics.API;
using SELNOMEX.InitFirebase.API;
using UnityEngine;

namespace SELNOMEX.AnalyticsFirebase.Implementation
{
    public class FirebaseAnalyticsService : IAnalyticsService
    {
        /// <summary>
        /// Upper bound on parameters sent per event; larger events are trimmed down to exactly this
        /// count.
        /// </summary>
        private const int FIREBASE_EVENT_PARAM_CAP = 25;

        private readonly string logPrefix;

        private FirebaseApp firebase;
        /// <summary>
        /// The only readiness flag, which becomes true once CreateFirebaseRef has stored the
        /// default app.
        /// </summary>
        private bool IsServiceReady => firebase != null;

        public string Name => AnalyticsServiceName.FIREBASE;

        public FirebaseAnalyticsService()
        {
            logPrefix = GetType().Name;
        }

        #region IAnalyticsService

        public void Init()
        {
            // Repeated Init calls return here once the app reference is held.
            if (IsServiceReady) return;

            Debug.Log($"[{logPrefix}] Firebase analytics init start.");

            if (HInitFirebase.IsInitialized)
            {
                CreateFirebaseRef();
            }
            else
            {
                // Handlers are attached before the initializer is started, so they are in place
                // whenever it reports back.
                HInitFirebase.OnInitializationSuccess += InitializationSuccessCallback;
                HInitFirebase.OnInitializationFailure += InitializationFailureCallback;
                HInitFirebase.Init();
            }
        }

        private void InitializationSuccessCallback()
        {
            // Both handlers are removed so that later initializer events no longer call back into
            // this instance.
            HInitFirebase.OnInitializationSuccess -= InitializationSuccessCallback;
            HInitFirebase.OnInitializationFailure -= InitializationFailureCallback;
            CreateFirebaseRef();
        }

        private void InitializationFailureCallback()
        {
            Debug.Log($"[{logPrefix}] Initialization fail.");
        }

        private void CreateFirebaseRef()
        {
            firebase = FirebaseApp.DefaultInstance;
        }

        public void LogEvent(AnalyticsEvent analyticsEvent)
        {
            LogEvent(analyticsEvent.EventName, GetParameters(analyticsEvent));
        }

        #endregion

        #region Firebase Events 

        private void LogEvent(string eventName, Parameter[] eventParams = null)
        {
            // Events that arrive before the app reference exists are discarded, not queued.
            if (!IsServiceReady) return;
            FirebaseAnalytics.LogEvent(eventName, eventParams);
        }

        #endregion

        #region Utils

        private Parameter[] GetParameters(AnalyticsEvent e)
        {
            Dictionary<string, object> eventData = e.EventData;

            //remove params when there is too many of them
            if (eventData.Count > FIREBASE_EVENT_PARAM_CAP)
            {
                // The copy leaves the caller's event data intact while entries are removed for
                // this send only.
                eventData = new Dictionary<string, object>(e.EventData);
                LogParamCapReached(eventData.Count);
                StripEventData(ref eventData);
            }

            Parameter[] parameters = new Parameter[eventData.Count];
            int i = 0;
            foreach (var dataEntry in eventData)
            {
                if(dataEntry.Value is bool boolParam)
                {
                    //there is no such method in firebase
                    parameters[i] = new Parameter(dataEntry.Key, boolParam.ToString());
                }
                else if(dataEntry.Value is string stringParam)
                {
                    parameters[i] = new Parameter(dataEntry.Key, stringParam);
                }
                else if(dataEntry.Value is int intParam)
                {
                    //firebase have overriding methods for both long and int. 
                    //Casting to int cause ambiguous matching exception 
                    //thus we convert it into a long param
                    parameters[i] = new Parameter(dataEntry.Key, (long) intParam);
                }
                else if (dataEntry.Value is long longParam)
                {
                    parameters[i] = new Parameter(dataEntry.Key, longParam);
                }
                else if (dataEntry.Value is double doubleParam)
                {
                    parameters[i] = new Parameter(dataEntry.Key, doubleParam);
                }
                else
                {
                    Debug.LogError($"[{logPrefix}] Incorrect type: {dataEntry.Value?.GetType()}.");
                }
                i++;
            }

            return parameters;
        }

        private void LogParamCapReached(int paramCount)
        {
            Debug.LogWarning($"[{logPrefix}]" +
                             $"Maximum event parameters capacity is reached. Max cap is set to: {FIREBASE_EVENT_PARAM_CAP}." +
                             $"Event count in currently sent event: {paramCount}");
        }

        private static void StripEventData(ref Dictionary<string, object> eventData)
        {
            // The key order is captured once, so removal walks backwards from the last enumerated
            // key.
            var keys = eventData.Keys.ToList();
            while (eventData.Count > FIREBASE_EVENT_PARAM_CAP)
            {
                var lastKey = keys.Last();
                // Protected keys are passed over rather than removed; for example, with 27 entries
                // whose last key is "cents", that key is skipped and the two keys before it are
                // removed, leaving 25.
                if (CanBeRemoved(lastKey))
                {
                    eventData.Remove(lastKey);
                }
                // The key leaves the working list either way, so each pass steps one key back.
                // Because at most six keys are protected, enough removable keys always exist to
                // get down to the cap.
                keys.Remove(lastKey);
            }
        }

        /// <summary>
        /// These keys are always kept when trimming.
        /// </summary>
        private static bool CanBeRemoved(string key) 
        {
            return key != "st1"
                   && key != "st2"
                   && key != "st3"
                   && key != "value"
                   && key != "name"
                   && key != AnalyticsMonetizationEvent.CENTS_KEY;
        }
        #endregion

        public void LogMonetizationEvent(AnalyticsMonetizationEvent analyticsEvent)
        {
            // Monetization events go through the same conversion, so their int cents entry is sent
            // as a long parameter and is never trimmed.
            LogEvent(analyticsEvent.EventName, GetParameters(analyticsEvent));
        }

        public void SetConsent(bool consentStatus)
        {
        }
    }
}
