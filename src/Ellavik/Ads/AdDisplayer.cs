/*
 * Base behaviour for a component that decides whether an ad may be shown and reports the outcome
 * through Unity events. A subclass calls TryShow, which counts the request and runs ShouldShow's
 * gates in order: blockers, skipped initial requests, the global cooldown shared through a static
 * timestamp, then this displayer's own cooldown. Refused requests and finished ads both end in
 * Finalize, which fires OnFinalized and the one-shot callback. Only a success records the
 * timestamps and fires OnCompleted. Interstitial fetches are retried through the OnFetched event
 * until one loads or the retry limit is reached.
 */
using Ellavik.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using SELNOMEX.Ads.API;
using SELNOMEX.Ads.Implementation;

namespace Ellavik.Ads {

    public abstract class AdDisplayer : MonoBehaviour {

        protected enum AdType {
            INTERSTITIAL,
            BANNER
        }

        /// <summary>
        /// Shared by every displayer, so a successful ad with ResetsGlobalCounter restarts the
        /// global cooldown for all of them. It starts at 0, so the global check also refuses ads
        /// during the first GlobalDelay seconds after startup.
        /// </summary>
        private static float lastAnyAdShown;

        [SerializeField] private InterfaceWrapperList blockers = new InterfaceWrapperList(typeof(IAdBlocker));
        [SerializeField] protected AdConfig config;
        [SerializeField] private Image fade;
        [SerializeField] private float fadeAlpha;

        private float lastAdShown;
        private Action adShower;

        protected Action callback;

        /// <summary>
        /// Counts every TryShow call on this instance and is never reset, so SkipInitialRequests
        /// applies only once per instance.
        /// </summary>
        private int requestCount;
        private int fetchCount;

        protected abstract AdType AdKind { get; }

        public UnityEngine.Events.UnityEvent OnClicked;
        public UnityEngine.Events.UnityEvent OnFinalized;

        public StringUnityEvent OnCompleted;
        public StringUnityEvent OnDisplayed;

        public List<IAdBlocker> AdBlockers => blockers.As<IAdBlocker>();

        public void Fetch() {
            if (AdKind == AdType.BANNER) return;
            
            Debug.Log("[ADS] Fetching");

            if (HAds.Interstitial.IsReady(config.PlacementID))
                return;
            
            // HandleFetch removes this subscription first, so a retry adds it again through Fetch.
            HAds.Interstitial.OnFetched += HandleFetch;
            fetchCount++;
            HAds.Interstitial.Fetch(config.PlacementID);
        }
        
        protected virtual void Awake() {
            if (fade != null) {
                fade.gameObject.SetActive(false);
            }
        }

        protected void HandleClick() {
            OnClicked.Invoke();
        }

        protected void Finalize(bool hasFailed = true, string provider = null) {

            if (!hasFailed) {
                lastAdShown = Time.realtimeSinceStartup;

                if (config.ResetsGlobalCounter) {
                    lastAnyAdShown = lastAdShown;
                }

                OnCompleted.Invoke(provider);
            }

            OnFinalized.Invoke();
            // Cleared after invoking so that a later Finalize cannot run the same callback again.
            callback?.Invoke();
            callback = null;
        }

        protected void Fade() {
            // fade show
            fade.gameObject.SetActive(true);
            fade.CrossFadeAlpha(0, 0, true); // clears might be already faded
            fade.CrossFadeAlpha(fadeAlpha, config.FadeTime, true);
        }

        protected bool TryShow() {
            requestCount++;

            if (ShouldShow()) {
                return true;
            }
            else {
                Finalize();
                return false;
            }
        }

        protected void FinishFading() {
            if (!config.HasFade) {
                return;
            }

            //immediately clear fade in case of an earlier fade-in won't overraid it
            fade.CrossFadeAlpha(0, 0, true);
            fade.gameObject.SetActive(false);
        }

        private static bool CheckCounter(float delay, float lastImpression) {
            // The comparison is strict, so with a delay of 0 the check fails only when no time has
            // passed since the impression.
            return Time.realtimeSinceStartup - lastImpression > delay;
        }

        private void HandleFetch(IAdCallbackData data) {
            HAds.Interstitial.OnFetched -= HandleFetch;

            // fetchCount restarts once a fetch loads or its retries run out, so the limit applies
            // per fetch attempt.
            if (data.Result == AdResult.Failed && fetchCount <= config.MaxFetchRetries) {
                // With MaxFetchRetries 3, failures at counts 1, 2 and 3 each fetch again, and a
                // failure at count 4 stops and resets, giving up to four fetch calls.
                Fetch();
            }
            else {
                fetchCount = 0;
            }
        }

        private bool ShouldShow() {
            if (blockers.Count > 0 && IsBlocked()){
                return false;
            }

            // With SkipInitialRequests 2, the first and second requests are refused and the third
            // may pass.
            if (requestCount <= config.SkipInitialRequests) {
                return false;
            }

            if (config.CheckGlobalCounter && !CheckCounter(config.GlobalDelay, lastAnyAdShown)) {
                return false;
            }

            if (config.CheckOwnCounter && !CheckCounter(config.OwnDelay, lastAdShown)) {
                return false;
            }

            return true;
        }

        private bool IsBlocked() {
            return blockers.As<IAdBlocker>().Any(b => b.BlockAd);
        }

        private void OnValidate() {
            blockers.ValidateCollection();
        }
    }
}
