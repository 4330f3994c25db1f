using UnityEngine.Events;

namespace SELNOMEX.Ads.API
{
    /// <summary>
    /// Interstitial facade: relays calls to the registered provider and its callbacks to
    /// listeners. Without a provider no ad is ever ready.
    /// </summary>
    public class HInterstitial
    {
        public event UnityAction<IAdCallbackData> OnFetched;
        public event UnityAction<IAdCallbackData> OnEnded;
        public event UnityAction<IAdCallbackData> OnClicked;

        private readonly IAdsService service;
        private IInterstitialAdProvider provider;

        public HInterstitial(IAdsService service)
        {
            this.service = service;
        }

        public void RegisterAdProvider(IInterstitialAdProvider interstitialProvider)
        {
            provider = interstitialProvider;
            provider.OnInterstitialFetched += data => OnFetched?.Invoke(data);
            provider.OnInterstitialEnded += data => OnEnded?.Invoke(data);
            provider.OnInterstitialClicked += data => OnClicked?.Invoke(data);
            service.RegisterProvider(provider);
        }

        public bool IsReady(string placementId)
        {
            return provider != null && provider.IsReady(placementId);
        }

        public void Fetch(string placementId)
        {
            provider?.Fetch(placementId);
        }

        public bool TryShow(string placementId)
        {
            return provider != null && provider.Show(placementId);
        }

        /// <summary>
        /// Null while no provider is registered.
        /// </summary>
        public string GetAdProviderName()
        {
            return provider?.ProviderId;
        }
    }
}
