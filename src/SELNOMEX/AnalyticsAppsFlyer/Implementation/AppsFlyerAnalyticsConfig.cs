using SELNOMEX.Utils.Configs.API;
using UnityEngine;

namespace SELNOMEX.AnalyticsAppsFlyer.Implementation
{
    /// <summary>
    /// Has no fields of its own beyond FeatureConfigBase.
    /// </summary>
    [CreateAssetMenu(menuName = "SELNOMEX/Analytics/AppsFlyerConfig", fileName = "AppsFlyerAnalyticsConfig.asset")]
    public class AppsFlyerAnalyticsConfig : FeatureConfigBase
    {
    }
}
