using System.Collections.Generic;
using System.Linq;
using SELNOMEX.Analytics.API;
using UnityEngine;

namespace SELNOMEX.Analytics.Implementation
{
    /// <summary>
    /// Keeps one service per name and sends each call to the named services, or to all of them
    /// when no name is given.
    /// </summary>
    public class AnalyticsModel
    {
        private readonly List<IAnalyticsService> services = new List<IAnalyticsService>();

        /// <summary>
        /// Initializes the service. Returns false, and registers nothing, when a service of that
        /// name is already registered.
        /// </summary>
        public bool TryRegisterService(IAnalyticsService service)
        {
            if (services.Any(s => s.Name == service.Name))
                return false;

            services.Add(service);
            service.Init();
            return true;
        }

        public void LogEvent(AnalyticsEvent analyticsEvent, string[] serviceNames)
        {
            foreach (var service in GetServices(serviceNames))
                service.LogEvent(analyticsEvent);
        }

        public void LogMonetizationEvent(AnalyticsMonetizationEvent monetizationEvent, string[] serviceNames)
        {
            foreach (var service in GetServices(serviceNames))
                service.LogMonetizationEvent(monetizationEvent);
        }

        public void SetConsent(bool consentStatus, string[] serviceNames)
        {
            foreach (var service in GetServices(serviceNames))
            {
                Debug.Log($"[HAnalytics] consent {consentStatus} to {service.Name}");
                service.SetConsent(consentStatus);
            }
        }

        private IEnumerable<IAnalyticsService> GetServices(string[] serviceNames)
        {
            if (serviceNames == null || serviceNames.Length == 0)
                return services;
            return services.Where(s => serviceNames.Contains(s.Name));
        }
    }
}
