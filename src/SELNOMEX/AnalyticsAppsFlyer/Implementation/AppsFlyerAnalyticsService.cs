using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AppsFlyerSDK;
using SELNOMEX.Analytics.API;
using SELNOMEX.AnalyticsAppsFlyer.API;
using SELNOMEX.Utils.Configs.API;
using UnityEngine;

namespace SELNOMEX.AnalyticsAppsFlyer.Implementation
{
    /// <summary>
    /// Analytics service for AppsFlyer attribution. Init starts the SDK with the config's keys; the
    /// install type comes from the SDK's conversion data. A consent given before Init is applied
    /// before the SDK starts.
    /// </summary>
    public class AppsFlyerAnalyticsService : IAnalyticsService
    {
        private const string STATUS_KEY = "af_status";
        private const string REVENUE_KEY = "af_revenue";

        private bool? consent;
        private bool isStarted;

        public string Name => AnalyticsServiceName.APPS_FLYER;

        public InstallType InstallType { get; set; }

        /// <summary>
        /// Null until the SDK is started.
        /// </summary>
        public string UserId => isStarted ? AppsFlyer.getAppsFlyerId() : null;

        public void Init()
        {
            if (isStarted) return;

            AppsFlyerAnalyticsConfig config = HConfigs.GetConfig<AppsFlyerAnalyticsConfig>();
            AppsFlyer.initSDK(config?.DevKey, config?.AppId);
            if (consent.HasValue)
                AppsFlyer.anonymizeUser(!consent.Value);

            AppsFlyer.OnConversionDataSuccess += HandleConversionData;
            AppsFlyer.startSDK();
            isStarted = true;
        }

        public void LogEvent(AnalyticsEvent analyticsEvent)
        {
            AppsFlyer.sendEvent(analyticsEvent.EventName, ToStrings(analyticsEvent.EventData));
        }

        /// <summary>
        /// The cents are also sent as the revenue in currency units, e.g. 199 cents as "1.99".
        /// </summary>
        public void LogMonetizationEvent(AnalyticsMonetizationEvent monetizationEvent)
        {
            Dictionary<string, string> values = ToStrings(monetizationEvent.EventData);
            values[REVENUE_KEY] = (monetizationEvent.Cents / 100m).ToString(CultureInfo.InvariantCulture);
            AppsFlyer.sendEvent(monetizationEvent.EventName, values);
        }

        /// <summary>
        /// Without consent the SDK stops sending the user's identifying data.
        /// </summary>
        public void SetConsent(bool consentStatus)
        {
            consent = consentStatus;
            if (isStarted)
                AppsFlyer.anonymizeUser(!consentStatus);
        }

        private void HandleConversionData(Dictionary<string, object> conversionData)
        {
            if (!conversionData.TryGetValue(STATUS_KEY, out object status)) return;

            InstallType = string.Equals(status?.ToString(), "Organic") ? InstallType.Organic : InstallType.NonOrganic;
            Debug.Log($"[{nameof(AppsFlyerAnalyticsService)}] install type: {InstallType}");
        }

        private static Dictionary<string, string> ToStrings(Dictionary<string, object> eventData)
        {
            return eventData.ToDictionary(p => p.Key, p => System.Convert.ToString(p.Value, CultureInfo.InvariantCulture));
        }
    }
}
