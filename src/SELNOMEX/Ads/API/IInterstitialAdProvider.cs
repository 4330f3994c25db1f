using UnityEngine.Events;

namespace SELNOMEX.Ads.API
{
    public interface IInterstitialAdProvider : IAdProvider
    {
        event UnityAction<IAdCallbackData> OnInterstitialEnded;
        event UnityAction<IAdCallbackData> OnInterstitialFetched;
        event UnityAction<IAdCallbackData> OnInterstitialClicked;

        /// <summary>
        /// Returns false when no ad is loaded for the placement.
        /// </summary>
        bool Show(string placementId);
        bool IsReady(string placementId);
        void Fetch(string placementId);
    }
}
