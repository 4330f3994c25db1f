using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Firebase.RemoteConfig;
using SELNOMEX.InitFirebase.API;
using SELNOMEX.RemoteConfigs.API;
using SELNOMEX.Utils.Configs.API;
using UnityEngine;
using UnityEngine.Events;

namespace SELNOMEX.RemoteConfigsFirebase.Implementation
{
    /// <summary>
    /// Remote configs served by Firebase. It is initialized once Firebase is; if Firebase fails
    /// to start, a fetch failure is reported so nobody waits for values that cannot come.
    /// Fetched key / JSON pairs are cached for the config's CacheExpirationInSeconds; a fetch within
    /// that time completes from the cache. A config takes the JSON stored under its asset name.
    /// </summary>
    public class FirebaseRemoteConfigsService : IRemoteConfigsService
    {
        public bool IsInitialized { get; private set; }
        public event UnityAction OnInitComplete;
        public event UnityAction OnFetchComplete;
        public event UnityAction OnFetchFailed;

        private readonly string logPrefix;
        private readonly FirebaseTaskWatcher watcher = new FirebaseTaskWatcher();
        private FirebaseRemoteConfigsCache cache;
        private float cacheTime;

        public FirebaseRemoteConfigsService()
        {
            logPrefix = GetType().Name;

            if (HInitFirebase.IsInitialized)
            {
                IsInitialized = true;
                return;
            }

            HInitFirebase.OnInitializationSuccess += HandleFirebaseReady;
            HInitFirebase.OnInitializationFailure += HandleFirebaseFailed;
            HInitFirebase.Init();
        }

        private static int CacheExpirationInSeconds =>
            HConfigs.GetConfig<FirebaseRemoteConfigsConfig>()?.CacheExpirationInSeconds ?? 0;

        /// <summary>
        /// Fetches and activates the remote values off the main thread; the result is reported on
        /// the main thread.
        /// </summary>
        public void Fetch()
        {
            if (cache != null && Time.realtimeSinceStartup - cacheTime < CacheExpirationInSeconds)
            {
                OnFetchComplete?.Invoke();
                return;
            }

            FirebaseRemoteConfig remoteConfig = FirebaseRemoteConfig.DefaultInstance;
            watcher.Start();
            remoteConfig.FetchAsync(TimeSpan.FromSeconds(CacheExpirationInSeconds))
                .ContinueWith(fetch => fetch.Status == TaskStatus.RanToCompletion
                    ? remoteConfig.ActivateAsync()
                    : Task.FromException<bool>(fetch.Exception ?? new Exception("fetch cancelled")),
                    TaskContinuationOptions.ExecuteSynchronously)
                .Unwrap()
                .ContinueWith(activate =>
                {
                    if (activate.Status != TaskStatus.RanToCompletion)
                    {
                        watcher.Complete(HandleFetchFailed);
                        return;
                    }

                    var values = remoteConfig.AllValues.ToDictionary(p => p.Key, p => p.Value.StringValue);
                    watcher.Complete(() => HandleFetched(values));
                }, TaskContinuationOptions.ExecuteSynchronously);
        }

        public Dictionary<string, string> GetConfigJSONs()
        {
            return cache == null
                ? new Dictionary<string, string>()
                : cache.Configs.ToDictionary(c => c.Key, c => c.Value);
        }

        /// <summary>
        /// Null when there is no remote value for the id.
        /// </summary>
        public string GetConfigJSON(string configId)
        {
            return cache?.Configs.FirstOrDefault(c => c.Key == configId)?.Value;
        }

        /// <summary>
        /// Overwrites the serialized fields the remote JSON names; the others keep their values.
        /// </summary>
        public void ApplyConfig<T>(ref T config) where T : AbstractConfig
        {
            string json = GetConfigJSON(config.name);
            if (string.IsNullOrEmpty(json))
                return;

            try
            {
                JsonUtility.FromJsonOverwrite(json, config);
                Debug.Log($"[{logPrefix}] {config.name} set from remote config: {json}");
            }
            catch (Exception e)
            {
                Debug.LogWarning($"[{logPrefix}] {config.name} remote value is not valid JSON: {e.Message}");
            }
        }

        private void HandleFetched(Dictionary<string, string> values)
        {
            cache = new FirebaseRemoteConfigsCache();
            foreach (var pair in values)
                cache.Configs.Add(new FirebaseRemoteConfigsCache.CachedConfig(pair.Key, pair.Value));
            cacheTime = Time.realtimeSinceStartup;

            Debug.Log($"[{logPrefix}] fetched {values.Count} remote configs");
            OnFetchComplete?.Invoke();
        }

        private void HandleFetchFailed()
        {
            Debug.LogWarning($"[{logPrefix}] fetch failed; configs keep their local values");
            OnFetchFailed?.Invoke();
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
