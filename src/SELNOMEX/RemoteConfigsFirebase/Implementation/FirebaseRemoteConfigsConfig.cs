/*
 * A remote-configs settings asset holding whether Init registers the service in the editor
 * (default on) and a cache expiration in seconds, which defaults to 3600, one hour.
 */
using SELNOMEX.Utils.Configs.API;
using UnityEngine;

namespace SELNOMEX.RemoteConfigsFirebase.Implementation
{
    [CreateAssetMenu(menuName = "SELNOMEX/RemoteConfigs/FirebaseRemoteConfigsConfig", fileName = "FirebaseRemoteConfigsConfig.asset")]
    public class FirebaseRemoteConfigsConfig : FeatureConfigBase
    {
        public bool EnableInEditor => enableInEditor;
        public int CacheExpirationInSeconds => cacheExpirationInSeconds;

        [SerializeField] private bool enableInEditor = true;
        [SerializeField] private int cacheExpirationInSeconds = 3600;
    }
}
