/*
 * A serializable list of key/value string pairs. Configs returns the stored list itself, so
 * callers add and remove entries directly. Nothing here stops duplicate keys or null values.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SELNOMEX.RemoteConfigsFirebase.Implementation
{
    [System.Serializable]
    public class FirebaseRemoteConfigsCache
    {
        public List<CachedConfig> Configs => configs;

        [SerializeField] private List<CachedConfig> configs = new List<CachedConfig>();

        [System.Serializable]
        public class CachedConfig
        {
            public string Key => key;
            public string Value => value;

            [SerializeField] private string key;
            [SerializeField] private string value;
            
            public CachedConfig(string key, string value)
            {
                this.key = key;
                this.value = value;
            }
        }
    }
}
