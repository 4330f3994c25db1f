/*
 * Static entry point to ads: the banner, interstitial and rewarded facades are each created on
 * first access, and all are given one lazily created AdsService, the same instance that SetConsent
 * forwards to.
 */
using SELNOMEX.Ads.Implementation;
using JetBrains.Annotations;

namespace SELNOMEX.Ads.API
{
    public static class HAds
    {
        private static HBanner banner;

        [PublicAPI]
        public static HBanner Banner
        {
            get { return banner ?? (banner = new HBanner(Service)); }
        }

        private static HInterstitial interstitial;

        [PublicAPI]
        public static HInterstitial Interstitial
        {
            get { return interstitial ?? (interstitial = new HInterstitial(Service)); }
        }

        private static HRewarded rewarded;

        [PublicAPI]
        public static HRewarded Rewarded
        {
            get { return rewarded ?? (rewarded = new HRewarded(Service)); }
        }

        private static IAdsService service;

        private static IAdsService Service
        {
            get { return service ?? (service = new AdsService()); }
        }

        [PublicAPI]
        public static void SetConsent(bool consentStatus)
        {
            // Reading Service creates the AdsService if no facade has been used yet.
            Service.SetConsent(consentStatus);
        }
    }
}
