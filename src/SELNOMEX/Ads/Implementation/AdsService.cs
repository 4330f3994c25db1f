using System.Collections.Generic;
using SELNOMEX.Ads.API;

namespace SELNOMEX.Ads.Implementation
{
    /// <summary>
    /// Keeps the registered providers and the last consent, so a provider registered after the
    /// consent was given still receives it.
    /// </summary>
    public class AdsService : IAdsService
    {
        private readonly List<IAdProvider> providers = new List<IAdProvider>();
        private bool? consent;

        public void RegisterProvider(IAdProvider provider)
        {
            providers.Add(provider);
            provider.Init();
            if (consent.HasValue)
                provider.SetConsent(consent.Value);
        }

        public void SetConsent(bool consentStatus)
        {
            consent = consentStatus;
            foreach (var provider in providers)
                provider.SetConsent(consentStatus);
        }
    }
}
