using SELNOMEX.Analytics.API;
using SELNOMEX.AnalyticsAppsFlyer.API;

namespace SELNOMEX.AnalyticsAppsFlyer.Implementation
{
    /// <summary>
    /// Analytics service for AppsFlyer attribution. The SDK is not connected yet: events and
    /// consent are dropped, the install type stays as set and there is no user id.
    /// </summary>
    public class AppsFlyerAnalyticsService : IAnalyticsService
    {
        public string Name => AnalyticsServiceName.APPS_FLYER;

        public InstallType InstallType { get; set; }

        /// <summary>
        /// Null while the SDK is not connected.
        /// </summary>
        public string UserId => null;

        public void Init()
        {
        }

        public void LogEvent(AnalyticsEvent analyticsEvent)
        {
        }

        public void LogMonetizationEvent(AnalyticsMonetizationEvent monetizationEvent)
        {
        }

        public void SetConsent(bool consentStatus)
        {
        }
    }
}
