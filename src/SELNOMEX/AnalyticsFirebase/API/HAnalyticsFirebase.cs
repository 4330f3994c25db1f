/*
 * Registers a new Firebase analytics service with HAnalytics. This happens automatically before
 * the first scene loads when the Firebase analytics config exists with AutoInit on, or through an
 * explicit Init call.
 */
using SELNOMEX.AnalyticsFirebase.Implementation;
using SELNOMEX.Analytics.API;
using SELNOMEX.Utils.Configs.API;
using JetBrains.Annotations;
using UnityEngine;

namespace SELNOMEX.AnalyticsFirebase.API
{
    public static class HAnalyticsFirebase
    {
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void AutoInit()
        {
            FirebaseAnalyticsConfig config = HConfigs.GetConfig<FirebaseAnalyticsConfig>();
            if (config != null && config.AutoInit == true)
            {
                HAnalytics.TryRegisterService(new FirebaseAnalyticsService());
            }
        }

        [PublicAPI]
        public static void Init()
        {
            // Each call builds a fresh service, and TryRegisterService decides whether a second
            // one is kept.
            HAnalytics.TryRegisterService(new FirebaseAnalyticsService());
        }
    }
}
