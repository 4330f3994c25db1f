/*
 * Connects the AppsFlyer analytics service to HAnalytics and exposes its install type and user id.
 * Before the first scene loads, AutoInit reads the AppsFlyer config and calls Init only when that
 * config exists and has AutoInit set. Init can also be called by hand. The service it creates is
 * kept in a static field, so the properties below return real values only after Init has run.
 */
using SELNOMEX.AnalyticsAppsFlyer.Implementation;
using SELNOMEX.Analytics.API;
using SELNOMEX.Utils.Configs.API;
using JetBrains.Annotations;
using UnityEngine;

namespace SELNOMEX.AnalyticsAppsFlyer.API
{
    public static class HAnalyticsAppsFlyer
    {
        private static AppsFlyerAnalyticsService service;
        
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void AutoInit()
        {
            AppsFlyerAnalyticsConfig config = HConfigs.GetConfig<AppsFlyerAnalyticsConfig>();
            if (config != null && config.AutoInit == true)
            {
                Init();
            }
        }
        
        [PublicAPI]
        public static void Init()
        {
            // The field is replaced on every call, whether or not the registration below reports
            // success.
            service = new AppsFlyerAnalyticsService();
            HAnalytics.TryRegisterService(service);
        }
        
        [PublicAPI]
        public static InstallType InstallType 
        { 
            get
            {
                if (service != null)
                {
                    return service.InstallType;
                }
                else
                {
                    Debug.LogWarning("[HAnalyticsAppsFlyer] Error in getting InstallType - AppsFlyer service is null");
                    return InstallType.NotSpecified;
                }
            }
            // Writes are dropped without any warning when no service exists.
            internal set
            {
                if (service != null)
                {
                    service.InstallType = value;
                }
            }
        }

        /// <summary>
        /// Null until Init has created the service.
        /// </summary>
        public static string UserId => service?.UserId;
    }
}
