namespace SELNOMEX.Analytics.API
{
    /// <summary>
    /// One analytics backend. Name is one of the AnalyticsServiceName values and selects the
    /// service when events are logged.
    /// </summary>
    public interface IAnalyticsService
    {
        string Name { get; }
        void Init();
        void LogEvent(AnalyticsEvent analyticsEvent);
        void LogMonetizationEvent(AnalyticsMonetizationEvent monetizationEvent);
        void SetConsent(bool consentStatus);
    }
}
