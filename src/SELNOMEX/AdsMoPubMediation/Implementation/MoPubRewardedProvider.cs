/*
 * Fetches and shows rewarded video ads for rewarded-typed placements through the MoPub Android
 * bridge. Readiness is asked of the SDK with HasRewardedVideo, so only in-flight requests are
 * tracked locally, in fetchingAdUnitIds, which the load and fail callbacks release. One
 * isRewardAcquired flag, reset on each Show and set by the reward callback, decides whether
 * closing the video reports Skipped. SDK callbacks are mapped from ad unit id to placement id and
 * raised as fetched, ended, clicked and expired events.
 */
using System.Collections.Generic;
using SELNOMEX.Ads.API;
using SELNOMEX.Ads.Implementation;
using SELNOMEX.Utils.Extensions;
using UnityEngine;
using UnityEngine.Events;
using Logger = SELNOMEX.Utils.HLogs;

namespace SELNOMEX.AdsMoPubMediation.Implementation
{
    public class MoPubRewardedProvider : MoPubBaseProvider, IRewardedAdProvider
    {
        public event UnityAction<IAdCallbackData> OnRewardedEnded;
        public event UnityAction<IAdCallbackData> OnRewardedFetched;
        public event UnityAction<IAdCallbackData> OnRewardedClicked;
        public event UnityAction<IAdCallbackData> OnRewardedExpired;

        protected override PlacementType PlacementType => PlacementType.Rewarded;

        /// <summary>
        /// Ad unit ids with a request pending; FetchRewarded sends at most one request per id until
        /// its load or fail callback removes it.
        /// </summary>
        private readonly List<string> fetchingAdUnitIds;
        /// <summary>
        /// Shared by all rewarded placements, so it reflects only the most recent showing.
        /// </summary>
        private bool isRewardAcquired;

        public MoPubRewardedProvider(MoPubProvider baseProvider) : base(baseProvider)
        {
            fetchingAdUnitIds = new List<string>();
        }
        
        public bool Show()
        {
            return ShowRewarded(config.GetPlacementData(PlacementType));
        }

        public bool Show(string placementId)
        {
            return ShowRewarded(config.GetPlacementData(placementId));
        }

        /// <summary>
        /// Returns false for a missing placement, a wrong type, no ready video or an uninitialized
        /// SDK. The reward flag is reset before the show call so that a reward from an earlier
        /// video cannot mark this one as earned.
        /// </summary>
        private bool ShowRewarded(AdPlacementData data)
        {
            if (data == null || !IsRewardedReady(data) || !IsSdkInitialized)
            {
                return false;
            }

            isRewardAcquired = false;
            MoPubAndroid.ShowRewardedVideo(data.AppId);
            return true;
        }

        public bool IsReady()
        {
            return IsRewardedReady(config.GetPlacementData(PlacementType));
        }

        public bool IsReady(string placementId)
        {
            return IsRewardedReady(config.GetPlacementData(placementId));
        }

        /// <summary>
        /// Short-circuits in order, so HasRewardedVideo is asked only about a non-null rewarded
        /// placement once the SDK is initialized.
        /// </summary>
        private bool IsRewardedReady(AdPlacementData data)
        {
            return data != null && IsCorrectType(data.PlacementType) && IsSdkInitialized &&
                   MoPubAndroid.HasRewardedVideo(data.AppId);
        }

        public void Fetch()
        {
            FetchRewarded(config.GetPlacementData(PlacementType));
        }

        public void Fetch(string placementId)
        {
            FetchRewarded(config.GetPlacementData(placementId));
        }

        /// <summary>
        /// A wrong type or an uninitialized SDK returns quietly, apart from the log line written by
        /// IsCorrectType; no fetched event is raised in these cases.
        /// </summary>
        private void FetchRewarded(AdPlacementData data)
        {
            if (data == null || !IsCorrectType(data.PlacementType) || !IsSdkInitialized)
            {
                return;
            }

            if (!fetchingAdUnitIds.Contains(data.AppId))
            {
                fetchingAdUnitIds.Add(data.AppId);
                MoPubAndroid.RequestRewardedVideo(data.AppId);
            }
        }

        protected override void SubscribeEvents()
        {
            MoPubManager.OnRewardedVideoShownEvent += OnRewardedVideoShown;
            MoPubManager.OnRewardedVideoClosedEvent += OnRewardedVideoClosed;
            MoPubManager.OnRewardedVideoFailedEvent += OnRewardedVideoFailed;
            MoPubManager.OnRewardedVideoExpiredEvent += OnRewardedVideoExpired;
            MoPubManager.OnRewardedVideoFailedToPlayEvent += OnRewardedVideoFailedToPlayEvent;
            MoPubManager.OnRewardedVideoLoadedEvent += OnRewardedVideoLoaded;
            MoPubManager.OnRewardedVideoClickedEvent += OnRewardedVideoClicked;
            MoPubManager.OnRewardedVideoReceivedRewardEvent += OnRewardedVideoReceivedReward;
            MoPubManager.OnRewardedVideoLeavingApplicationEvent += OnRewardedVideoLeavingApplication;
        }

        protected override void UnsubscribeEvents()
        {
            MoPubManager.OnRewardedVideoShownEvent -= OnRewardedVideoShown;
            MoPubManager.OnRewardedVideoClosedEvent -= OnRewardedVideoClosed;
            MoPubManager.OnRewardedVideoFailedEvent -= OnRewardedVideoFailed;
            MoPubManager.OnRewardedVideoExpiredEvent -= OnRewardedVideoExpired;
            MoPubManager.OnRewardedVideoFailedToPlayEvent -= OnRewardedVideoFailedToPlayEvent;
            MoPubManager.OnRewardedVideoLoadedEvent -= OnRewardedVideoLoaded;
            MoPubManager.OnRewardedVideoClickedEvent -= OnRewardedVideoClicked;
            MoPubManager.OnRewardedVideoReceivedRewardEvent -= OnRewardedVideoReceivedReward;
            MoPubManager.OnRewardedVideoLeavingApplicationEvent -= OnRewardedVideoLeavingApplication;
        }

        protected override void LoadAdUnits()
        {
            MoPubAndroid.LoadRewardedVideoPluginsForAdUnits(GetAdUnitIds());
        }

        #region Callbacks

        private void OnRewardedVideoShown(string adUnitId)
        {
            string placementId = GetPlacementId(adUnitId);
            Debug.Log($"[{logPrefix}] Ad unit {placementId} has been shown");
        }

        /// <summary>
        /// Reports Skipped only when no reward has arrived since the last Show. When the reward
        /// callback came first, its Completed dispatch is the end notice and the close adds
        /// nothing.
        /// </summary>
        private void OnRewardedVideoClosed(string adUnitId)
        {
            if (!isRewardAcquired)
            {
                string placementId = GetPlacementId(adUnitId);
                OnRewardedEnded.Dispatch(new AdCallbackData(ProviderId, placementId, AdResult.Skipped));
                Logger.LogFormatDebug($"[{logPrefix}] Ad unit {placementId} has been closed");
            }
        }

        /// <summary>
        /// Load failure frees the pending slot so Fetch can retry, and reports Failed on
        /// OnRewardedFetched.
        /// </summary>
        private void OnRewardedVideoFailed(string adUnitId, string error)
        {
            fetchingAdUnitIds.Remove(adUnitId);

            string placementId = GetPlacementId(adUnitId);
            OnRewardedFetched.Dispatch(new AdCallbackData(ProviderId, placementId, AdResult.Failed));
            Logger.LogFormatDebug($"[{logPrefix}] Ad unit {placementId} failed with message: {error}");
        }

        private void OnRewardedVideoExpired(string adUnitId)
        {
            string placementId = GetPlacementId(adUnitId);
            OnRewardedExpired.Dispatch(new AdCallbackData(ProviderId, placementId, AdResult.Failed));
            Debug.Log($"[{logPrefix}] Ad unit {placementId} expired");
        }

        /// <summary>
        /// A loaded video that could not play ends the showing with Failed on OnRewardedEnded,
        /// leaving isRewardAcquired as Show reset it.
        /// </summary>
        private void OnRewardedVideoFailedToPlayEvent(string adUnitId, string error)
        {
            string placementId = GetPlacementId(adUnitId);
            OnRewardedEnded.Dispatch(new AdCallbackData(ProviderId, placementId, AdResult.Failed));
            Logger.LogFormatDebug($"[{logPrefix}] Ad unit {placementId} failed to play with message: {error}");
        }

        /// <summary>
        /// Frees the pending slot before raising the Completed fetch event, so a listener that
        /// fetches again at once is not blocked.
        /// </summary>
        private void OnRewardedVideoLoaded(string adUnitId)
        {
            fetchingAdUnitIds.Remove(adUnitId);

            string placementId = GetPlacementId(adUnitId);
            OnRewardedFetched.Dispatch(new AdCallbackData(ProviderId, placementId, AdResult.Completed));
            Logger.LogFormatDebug($"[{logPrefix}] Ad unit {placementId} loaded");
        }

        private void OnRewardedVideoClicked(string adUnitId)
        {
            string placementId = GetPlacementId(adUnitId);
            OnRewardedClicked.Dispatch(new AdCallbackData(ProviderId, placementId, AdResult.Completed));
            Logger.LogFormatDebug($"[{logPrefix}] Ad unit {placementId} clicked");
        }

        /// <summary>
        /// Sets the flag before dispatching so that the later close adds no Skipped result; label
        /// and amount are not passed on.
        /// </summary>
        private void OnRewardedVideoReceivedReward(string adUnitId, string label, float amount)
        {
            isRewardAcquired = true;
            string placementId = GetPlacementId(adUnitId);
            OnRewardedEnded.Dispatch(new AdCallbackData(ProviderId, placementId, AdResult.Completed));
            Logger.LogFormatDebug($"[{logPrefix}] Ad unit {placementId} rewarded");
        }

        private void OnRewardedVideoLeavingApplication(string adUnitId)
        {
            string placementId = GetPlacementId(adUnitId);
            Debug.Log($"[{logPrefix}] Ad unit {placementId} leaving application");
        }

        #endregion
    }
}
