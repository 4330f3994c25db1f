/*
 * Config asset for Firebase analytics; it adds no settings beyond those of FeatureConfigBase.
 */
using SELNOMEX.Utils.Configs.API;
using UnityEngine;

namespace SELNOMEX.AnalyticsFirebase.Implementation
{
    [CreateAssetMenu(menuName = "SELNOMEX/Analytics/FirebaseConfig", fileName = "FirebaseAnalyticsConfig.asset")]
    public class FirebaseAnalyticsConfig : FeatureConfigBase
    {}
}
