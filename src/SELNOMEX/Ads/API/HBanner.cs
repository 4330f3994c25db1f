/*
 * Holds one banner provider at a time. RegisterAdProvider stores it, forwards its three callbacks
 * to this object's events, and hands it to the shared ads service, which initializes it and
 * applies any consent already set. Show and Hide reach only the provider stored last.
 */
using UnityEngine.Events;

namespace SELNOMEX.Ads.API
{
    /// <summary>
    /// Banner facade: relays calls to the registered provider and its callbacks to listeners.
    /// Without a provider nothing is shown.
    /// </summary>
    public class HBanner
    {
        public event UnityAction<IBannerCallbackData> OnShown;
        public event UnityAction<IBannerCallbackData> OnFailed;
        public event UnityAction<IBannerCallbackData> OnClicked;

        private readonly IAdsService service;
        private IBannerAdProvider provider;

        public HBanner(IAdsService service)
        {
            this.service = service;
        }

        public void RegisterAdProvider(IBannerAdProvider bannerProvider)
        {
            provider = bannerProvider;
            // A second registration replaces the provider for Show and Hide. The earlier
            // provider's forwarding handlers stay attached, so its callbacks still reach these
            // events.
            provider.OnBannerShown += data => OnShown?.Invoke(data);
            provider.OnBannerFailed += data => OnFailed?.Invoke(data);
            provider.OnBannerClicked += data => OnClicked?.Invoke(data);
            service.RegisterProvider(provider);
        }

        public bool Show(string placementId, BannerPosition position)
        {
            return provider != null && provider.Show(placementId, position);
        }

        public void Hide()
        {
            provider?.Hide();
        }
    }
}
