using System.Collections.Generic;

namespace SELNOMEX.Analytics.API
{
    /// <summary>
    /// A named event with its parameters, sent to the analytics services.
    /// </summary>
    public class AnalyticsEvent
    {
        public string EventName { get; }

        public Dictionary<string, object> EventData { get; } = new Dictionary<string, object>();

        public AnalyticsEvent(string name)
        {
            EventName = name;
        }
    }
}
