namespace SELNOMEX.Ads.API
{
    /// <summary>
    /// Shared by the ad facades: keeps the registered providers and the user's consent.
    /// </summary>
    public interface IAdsService
    {
        /// <summary>
        /// Initializes the provider and passes it the consent, if one was set.
        /// </summary>
        void RegisterProvider(IAdProvider provider);
        /// <summary>
        /// Passes the consent to every registered provider and to those registered later.
        /// </summary>
        void SetConsent(bool consentStatus);
    }
}
