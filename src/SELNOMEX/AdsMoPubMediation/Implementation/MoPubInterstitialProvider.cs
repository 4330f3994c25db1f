/*
 * Fetches and shows full-screen interstitial ads for interstitial-typed placements through the
 * MoPub Android bridge. Readiness is tracked here, not queried from the SDK. loadedInterstitials
 * holds one flag per configured ad unit id; it is built in LoadAdUnits during the base Init, set
 * by the load callback and cleared when the ad is shown or expires. fetchingAdUnitIds allows one
 * outstanding request per ad unit: FetchInterstitial adds the id and the load or fail callback
 * removes it. Callbacks translate ad unit ids to placement ids before raising the public events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SELNOMEX.Ads.API;
using SELNOMEX.Ads.Implementation;
using SELNOMEX.Utils.Extensions;
using UnityEngine;
using UnityEngine.Events;
using Logger = SELNOMEX.Utils.HLogs;

namespace SELNOMEX.AdsMoPubMediation.Implementation
{
    public class MoPubInterstitialProvider : MoPubBaseProvider, IInterstitialAdProvider
    {
        public event UnityAction<IAdCallbackData> OnInterstitialEnded;
        public event UnityAction<IAdCallbackData> OnInterstitialFetched;
        public event UnityAction<IAdCallbackData> OnInterstitialClicked;
        public event UnityAction<IAdCallbackData> OnInterstitialExpired;

        protected override PlacementType PlacementType => PlacementType.Interstitial;

        /// <summary>
        /// Ad unit ids with a request in flight; another Fetch for a listed id sends nothing.
        /// </summary>
        private readonly List<string> fetchingAdUnitIds;
        /// <summary>
        /// Created only in LoadAdUnits, so it is null until Init has run. It is keyed by every
        /// interstitial ad unit id in config, all starting false.
        /// </summary>
        private Dictionary<string, bool> loadedInterstitials;

        public MoPubInterstitialProvider(MoPubProvider baseProvider) : base(baseProvider)
        {
            fetchingAdUnitIds = new List<string>();
        }

        public bool Show()
        {
            return ShowInterstitial(config.GetPlacementData(PlacementType));
        }

        public bool Show(string placementId)
        {
            return ShowInterstitial(config.GetPlacementData(placementId));
        }

        /// <summary>
        /// Returns true once the show request is issued; the outcome comes back later as shown,
        /// clicked and dismissed callbacks.
        /// </summary>
        private bool ShowInterstitial(AdPlacementData data)
        {
            if (data == null || !IsInterstitialReady(data) || !IsSdkInitialized)
            {
                return false;
            }

            MoPubAndroid.ShowInterstitialAd(data.AppId);
            return true;
        }

        public bool IsReady()
        {
            return IsInterstitialReady(config.GetPlacementData(PlacementType));
        }

        public bool IsReady(string placementId)
        {
            return IsInterstitialReady(config.GetPlacementData(placementId));
        }

        /// <summary>
        /// Checks run left to right and stop at the first failure, so the dictionary is read only
        /// for a non-null interstitial placement once the SDK is initialized. The result is the
        /// flag last written by the load, shown or expired callback.
        /// </summary>
        private bool IsInterstitialReady(AdPlacementData data)
        {
            return data != null && IsCorrectType(data.PlacementType) && IsSdkInitialized &&
                   loadedInterstitials[data.AppId];
        }

        public void Fetch()
        {
            FetchInterstitial(config.GetPlacementData(PlacementType));
        }

        public void Fetch(string placementId)
        {
            FetchInterstitial(config.GetPlacementData(placementId));
        }

        private void FetchInterstitial(AdPlacementData data)
        {
            if (data == null || !IsCorrectType(data.PlacementType) || !IsSdkInitialized)
            {
                return;
            }

            if (!fetchingAdUnitIds.Contains(data.AppId))
            {
                fetchingAdUnitIds.Add(data.AppId);
                MoPubAndroid.RequestInterstitialAd(data.AppId);
            }
        }

        protected override void SubscribeEvents()
        {
            MoPubManager.OnInterstitialShownEvent += OnInterstitialAdShown;
            MoPubManager.OnInterstitialFailedEvent += OnInterstitialAdFailed;
            MoPubManager.OnInterstitialExpiredEvent += OnInterstitialAdExpired;
            MoPubManager.OnInterstitialLoadedEvent += OnInterstitialAdLoaded;
            MoPubManager.OnInterstitialClickedEvent += OnInterstitialAdClicked;
            MoPubManager.OnInterstitialDismissedEvent += OnInterstitialDismissed;
        }

        protected override void UnsubscribeEvents()
        {
            MoPubManager.OnInterstitialShownEvent -= OnInterstitialAdShown;
            MoPubManager.OnInterstitialFailedEvent -= OnInterstitialAdFailed;
            MoPubManager.OnInterstitialExpiredEvent -= OnInterstitialAdExpired;
            MoPubManager.OnInterstitialLoadedEvent -= OnInterstitialAdLoaded;
            MoPubManager.OnInterstitialClickedEvent -= OnInterstitialAdClicked;
            MoPubManager.OnInterstitialDismissedEvent -= OnInterstitialDismissed;
        }

        /// <summary>
        /// Builds the readiness map from the same id list handed to the plugin, so both cover the
        /// same interstitial placements.
        /// </summary>
        protected override void LoadAdUnits()
        {
            var adUnitIds = GetAdUnitIds();
            loadedInterstitials = adUnitIds.ToDictionary(x => x, x => false);
            MoPubAndroid.LoadInterstitialPluginsForAdUnits(adUnitIds);
        }

        #region Callbacks

        /// <summary>
        /// Clears readiness as soon as the ad appears, so another Show returns false until a new
        /// fetch loads.
        /// </summary>
        private void OnInterstitialAdShown(string adUnitId)
        {
            loadedInterstitials[adUnitId] = false;
            string placementId = GetPlacementId(adUnitId);
            Debug.Log($"[{logPrefix}] Ad unit {placementId} has been shown");
        }

        /// <summary>
        /// Frees the in-flight slot so Fetch can retry, and reports the failure on
        /// OnInterstitialFetched with a Failed result; the readiness flag is left unchanged.
        /// </summary>
        private void OnInterstitialAdFailed(string adUnitId, string error)
        {
            fetchingAdUnitIds.Remove(adUnitId);
            string placementId = GetPlacementId(adUnitId);

            OnInterstitialFetched.Dispatch(new AdCallbackData(ProviderId, placementId, AdResult.Failed));
            Debug.Log($"[{logPrefix}] Ad unit {placementId} failed with message: {error}");
        }

        private void OnInterstitialAdExpired(string adUnitId)
        {
            loadedInterstitials[adUnitId] = false;
            string placementId = GetPlacementId(adUnitId);

            OnInterstitialExpired.Dispatch(new AdCallbackData(ProviderId, placementId, AdResult.Failed));
            Debug.Log($"[{logPrefix}] Ad unit {placementId} has expired");
        }

        /// <summary>
        /// Marks the unit ready and frees its fetch slot before notifying listeners, so a handler
        /// that calls IsReady or Show sees it as loaded.
        /// </summary>
        private void OnInterstitialAdLoaded(string adUnitId)
        {
            loadedInterstitials[adUnitId] = true;
            fetchingAdUnitIds.Remove(adUnitId);
            string placementId = GetPlacementId(adUnitId);

            OnInterstitialFetched.Dispatch(new AdCallbackData(ProviderId, placementId, AdResult.Completed));
            Logger.LogFormatDebug($"[{logPrefix}] Ad unit {placementId} loaded");
        }

        private void OnInterstitialAdClicked(string adUnitId)
        {
            string placementId = GetPlacementId(adUnitId);
            OnInterstitialClicked.Dispatch(new AdCallbackData(ProviderId, placementId, AdResult.Completed));
            Logger.LogFormatDebug($"[{logPrefix}] Ad unit {placementId} clicked");
        }

        /// <summary>
        /// Dismissal ends a showing and is reported as Completed on OnInterstitialEnded.
        /// </summary>
        private void OnInterstitialDismissed(string adUnitId)
        {
            string placementId = GetPlacementId(adUnitId);
            OnInterstitialEnded.Dispatch(new AdCallbackData(ProviderId, placementId, AdResult.Completed));
            Logger.LogFormatDebug($"[{logPrefix}] Ad unit {placementId} dismissed");
        }

        #endregion
    }
}
