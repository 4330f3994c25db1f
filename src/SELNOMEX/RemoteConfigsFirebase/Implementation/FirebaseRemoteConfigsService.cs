using System.Collections.Generic;
using SELNOMEX.InitFirebase.API;
using SELNOMEX.RemoteConfigs.API;
using SELNOMEX.Utils.Configs.API;
using UnityEngine.Events;

namespace SELNOMEX.RemoteConfigsFirebase.Implementation
{
    /// <summary>
    /// Remote configs served by Firebase. It is initialized once Firebase is; if Firebase fails
    /// to start, a fetch failure is reported so nobody waits for values that cannot come.
    /// Fetching and applying remote values are not written yet: every fetch reports failure and
    /// configs keep their local values.
    /// </summary>
    public class FirebaseRemoteConfigsService : IRemoteConfigsService
    {
        public bool IsInitialized { get; private set; }
        public event UnityAction OnInitComplete;
        public event UnityAction OnFetchComplete;
        public event UnityAction OnFetchFailed;

        public FirebaseRemoteConfigsService()
        {
            if (HInitFirebase.IsInitialized)
            {
                IsInitialized = true;
                return;
            }

            HInitFirebase.OnInitializationSuccess += HandleFirebaseReady;
            HInitFirebase.OnInitializationFailure += HandleFirebaseFailed;
            HInitFirebase.Init();
        }

        public void Fetch()
        {
            OnFetchFailed?.Invoke();
        }

        public Dictionary<string, string> GetConfigJSONs()
        {
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Null when there is no remote value for the id.
        /// </summary>
        public string GetConfigJSON(string configId)
        {
            return null;
        }

        public void ApplyConfig<T>(ref T config) where T : AbstractConfig
        {
        }

        private void HandleFirebaseReady()
        {
            Unsubscribe();
            IsInitialized = true;
            OnInitComplete?.Invoke();
        }

        private void HandleFirebaseFailed()
        {
            Unsubscribe();
            OnFetchFailed?.Invoke();
        }

        private void Unsubscribe()
        {
            HInitFirebase.OnInitializationSuccess -= HandleFirebaseReady;
            HInitFirebase.OnInitializationFailure -= HandleFirebaseFailed;
        }
    }
}
