using UnityEngine.Events;

namespace SELNOMEX.Ads.API
{
    public interface IBannerAdProvider : IAdProvider
    {
        event UnityAction<IBannerCallbackData> OnBannerShown;
        event UnityAction<IBannerCallbackData> OnBannerFailed;
        event UnityAction<IBannerCallbackData> OnBannerClicked;

        /// <summary>
        /// Returns false when the banner cannot be requested now.
        /// </summary>
        bool Show(string placementId, BannerPosition position);
        void Hide();
    }
}
