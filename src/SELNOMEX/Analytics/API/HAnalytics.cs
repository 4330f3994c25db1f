/*
 * Gives one static entry point that forwards service registration, event logging, monetization
 * logging and consent changes to a single shared AnalyticsModel. The optional service names are
 * passed to the model unchanged. AnalyticsMonetizationEvent is an AnalyticsEvent whose data always
 * starts with an amount in cents stored under a fixed key.
 */
using SELNOMEX.Analytics.Implementation;
using JetBrains.Annotations;

namespace SELNOMEX.Analytics.API
{
    public class AnalyticsMonetizationEvent : AnalyticsEvent
    {
        public const string CENTS_KEY = "cents";

        [PublicAPI]
        public int Cents
        {
            get
            {
                // A missing key reads as zero cents rather than throwing.
                if (!EventData.ContainsKey(CENTS_KEY))
                {
                    return 0;
                }
                // The value is stored boxed as object, so this unboxing cast only succeeds when an
                // int is stored under the key.
                return (int)EventData[CENTS_KEY];
            }
        }

        private AnalyticsMonetizationEvent(string name, int cents) : base(name)
        {
            EventData.Add(CENTS_KEY, cents);
        }

        [PublicAPI]
        public static AnalyticsMonetizationEvent Create(string eventName, int cents)
        {
            return new AnalyticsMonetizationEvent(eventName, cents);
        }
    }

    public static class HAnalytics
    {
        private static AnalyticsModel analyticsModel;

        /// <summary>
        /// The model is built on first access and then reused by every call below.
        /// </summary>
        private static AnalyticsModel AnalyticsModel => analyticsModel ?? (analyticsModel = new AnalyticsModel());

        [PublicAPI]
        public static bool TryRegisterService(IAnalyticsService service)
        {
            return AnalyticsModel.TryRegisterService(service);
        }

        [PublicAPI]
        public static void LogEvent(AnalyticsEvent analyticsEvent, params string[] serviceNames)
        {
            AnalyticsModel.LogEvent(analyticsEvent, serviceNames);
        }

        [PublicAPI]
        public static void LogMonetizationEvent(AnalyticsMonetizationEvent monetizationEvent, params string[] serviceNames)
        {
            AnalyticsModel.LogMonetizationEvent(monetizationEvent, serviceNames);
        }

        [PublicAPI]
        public static void SetConsent(bool consentStatus, params string[] serviceNames)
        {
            AnalyticsModel.SetConsent(consentStatus, serviceNames);
        }
    }
}
