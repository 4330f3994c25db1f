/*
 * Shows, hides and reports on one banner through the MoPub Android bridge, for the banner-typed
 * placements in the shared config. The constructor fixes a density factor once. Show and Hide turn
 * a placement into its ad unit id (AppId), then create and show, or hide and destroy, the banner;
 * the last shown placement is remembered so Hide can find it. SDK callbacks, subscribed by the
 * base Init, are mapped back from ad unit id to placement id and raised as shown, failed and
 * clicked events, each carrying the height last measured on load.
 */
using System;
using SELNOMEX.Ads.API;
using SELNOMEX.Ads.Implementation;
using SELNOMEX.Utils.Extensions;
using UnityEngine;
using UnityEngine.Events;
using Logger = SELNOMEX.Utils.HLogs;

namespace SELNOMEX.AdsMoPubMediation.Implementation
{
    public class MoPubBannerProvider : MoPubBaseProvider, IBannerAdProvider
    {
        public event UnityAction<IBannerCallbackData> OnBannerShown;
        public event UnityAction<IBannerCallbackData> OnBannerFailed;
        public event UnityAction<IBannerCallbackData> OnBannerClicked;

        protected override PlacementType PlacementType => PlacementType.Banner;

        /// <summary>
        /// Multiplier from the height reported on load to pixels. It is 1 on other platforms and
        /// dpi/160 on iOS and Android, since 160 dpi is the density at which one dp equals one
        /// pixel. iOS rounds it to a whole number and Android to one decimal: 326 dpi on iOS gives
        /// 2.04, rounded to 2; 420 dpi on Android gives 2.625, rounded to 2.6.
        /// </summary>
        private readonly float dpToPxScaleFactor;
        /// <summary>
        /// Pixel height from the latest load, 0 until one arrives; every dispatched event carries
        /// it, failures and clicks included.
        /// </summary>
        private float bannerHeight;
        /// <summary>
        /// Placement of the last successful ShowBanner call; it is never cleared, so Hide keeps
        /// targeting it after a hide.
        /// </summary>
        private AdPlacementData shownData;

        public MoPubBannerProvider(MoPubProvider baseProvider) : base(baseProvider)
        {
            dpToPxScaleFactor = 1;
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    dpToPxScaleFactor = Mathf.RoundToInt(Screen.dpi / 160.0f);
                    break;
                case RuntimePlatform.Android:
                    dpToPxScaleFactor = (float) Math.Round(Screen.dpi / 160.0f, 1);
                    break;
            }
        }

        public bool Show(BannerPosition position = BannerPosition.BottomCenter)
        {
            return ShowBanner(config.GetPlacementData(PlacementType), position);
        }

        public bool Show(string placementId, BannerPosition position = BannerPosition.BottomCenter)
        {
            return ShowBanner(config.GetPlacementData(placementId), position);
        }

        /// <summary>
        /// Rejects a missing placement, a placement of another type, or an SDK whose initialization
        /// has not completed, and returns false without touching the banner. On success it records
        /// the placement before creating and showing the banner for its ad unit id. A true result
        /// means only that the request was issued; the load result arrives later through OnAdLoaded
        /// or OnAdFailed.
        /// </summary>
        private bool ShowBanner(AdPlacementData data, BannerPosition position)
        {
            if (data == null || !IsCorrectType(data.PlacementType) || !IsSdkInitialized)
            {
                return false;
            }

            shownData = data;
            MoPubAndroid.CreateBanner(data.AppId, position.ToMoPubBannerPosition());
            MoPubAndroid.ShowBanner(data.AppId, true);
            return true;
        }

        public void Hide()
        {
            // Hide acts on the placement last shown, or the default banner placement before any Show.
            AdPlacementData data = shownData ?? config.GetPlacementData(PlacementType);
            if (data == null || !IsSdkInitialized)
            {
                return;
            }

            MoPubAndroid.ShowBanner(data.AppId, false);
            MoPubAndroid.DestroyBanner(data.AppId);
        }

        protected override void SubscribeEvents()
        {
            MoPubManager.OnAdFailedEvent += OnAdFailed;
            MoPubManager.OnAdLoadedEvent += OnAdLoaded;
            MoPubManager.OnAdExpandedEvent += OnAdExpanded;
            MoPubManager.OnAdCollapsedEvent += OnAdCollapsed;
            MoPubManager.OnAdClickedEvent += OnAdClicked;
        }

        protected override void UnsubscribeEvents()
        {
            MoPubManager.OnAdFailedEvent -= OnAdFailed;
            MoPubManager.OnAdLoadedEvent -= OnAdLoaded;
            MoPubManager.OnAdExpandedEvent -= OnAdExpanded;
            MoPubManager.OnAdCollapsedEvent -= OnAdCollapsed;
            MoPubManager.OnAdClickedEvent -= OnAdClicked;
        }

        /// <summary>
        /// Registers every banner-type ad unit id from config with the plugin; the base Init calls
        /// this before subscribing events.
        /// </summary>
        protected override void LoadAdUnits()
        {
            MoPubAndroid.LoadBannerPluginsForAdUnits(GetAdUnitIds());
        }

        #region Callbacks

        private void OnAdFailed(string adUnitId, string error)
        {
            string placementId = GetPlacementId(adUnitId);

            OnBannerFailed.Dispatch(new BannerCallbackData(ProviderId, placementId, bannerHeight));
            Debug.Log($"[{logPrefix}] Ad unit {placementId} failed to load with message: {error}");
        }

        /// <summary>
        /// Converts the reported height with dpToPxScaleFactor and stores it, so a height of 50
        /// with a factor of 2.6 becomes 130, both for this event and for later failed and clicked
        /// events.
        /// </summary>
        private void OnAdLoaded(string adUnitId, float height)
        {
            bannerHeight = height * dpToPxScaleFactor;

            string placementId = GetPlacementId(adUnitId);

            OnBannerShown.Dispatch(new BannerCallbackData(ProviderId, placementId, bannerHeight));
            Debug.Log($"[{logPrefix}] Ad unit {placementId} loaded with message: {bannerHeight}");
        }

        private void OnAdExpanded(string adUnitId)
        {
            string placementId = GetPlacementId(adUnitId);
            Debug.Log($"[{logPrefix}] Ad unit {placementId} has been expanded");
        }

        private void OnAdCollapsed(string adUnitId)
        {
            string placementId = GetPlacementId(adUnitId);
            Debug.Log($"[{logPrefix}] Ad unit {placementId} has been collapsed");
        }

        private void OnAdClicked(string adUnitId)
        {
            string placementId = GetPlacementId(adUnitId);
            OnBannerClicked.Dispatch(new BannerCallbackData(ProviderId, placementId, bannerHeight));
        }

        #endregion
    }
}
