using SELNOMEX.Utils.Configs.API;
using UnityEngine;

namespace SELNOMEX.AnalyticsAppsFlyer.Implementation
{
    /// <summary>
    /// The AppsFlyer account keys the SDK is started with.
    /// </summary>
    [CreateAssetMenu(menuName = "SELNOMEX/Analytics/AppsFlyerConfig", fileName = "AppsFlyerAnalyticsConfig.asset")]
    public class AppsFlyerAnalyticsConfig : FeatureConfigBase
    {
        public string DevKey => devKey;
        public string AppId => appId;

        [SerializeField] private string devKey;
        /// <summary>
        /// The store id of the app (on Android its package name).
        /// </summary>
        [SerializeField] private string appId;
    }
}
