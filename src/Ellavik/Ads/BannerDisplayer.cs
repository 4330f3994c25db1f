using System;
using System.Collections;
using SELNOMEX.Ads.API;
using SELNOMEX.Utils;
using UnityEngine;

namespace Ellavik.Ads
{
    /// <summary>
    /// Shows a banner ad through HAds and retries failed loads on a realtime timer, publishing the
    /// current banner height for layout code.
    /// </summary>
    public class BannerDisplayer : AdDisplayer
    {
        [SerializeField]
        private bool showOnStart;

        private int failCounter;

        private BannerPosition currentPosition = BannerPosition.BottomCenter;

        /// <summary>
        /// Events start with an empty handler so they can be invoked without a null check.
        /// </summary>
        public static event Action OnBannerShown = () => { };
        public static event Action OnBannerHid = () => { };

        /// <summary>
        /// Set from the provider callback when a banner shows and reset to 0 on hide; layout code
        /// can read it without holding a reference.
        /// </summary>
        public static float CurrentBannerHeight { get; private set; }

        protected override AdType AdKind => AdType.BANNER;

        public void Show() { TryShow(null); }

        public void TryShow(Action callback, BannerPosition position = BannerPosition.BottomCenter)
        {
            this.callback = callback;
            // The base check decides whether the ad may show at all; when it refuses, position and
            // retry hooks stay untouched.
            if (!TryShow()) return;

            currentPosition = position;
            // Removed first, so repeated shows without a hide attach Retry only once.
            HAds.Banner.OnFailed -= Retry;
            HAds.Banner.OnFailed += Retry;
            if (!HAds.Banner.Show(this.config.PlacementID, currentPosition))
            {
                if (this.config.HasFade) { Fade(); }

                // Counts synchronous show failures; DelayedRetry keeps trying while this stays
                // within MaxFetchRetries.
                this.failCounter++;
                if (this.config.MaxFetchRetries > 0) { CoroutineManager.StartCoroutine(DelayedRetry()); }
            }
        }

        public void Hide()
        {
            HAds.Banner.OnFailed -= Retry;
            HAds.Banner.Hide();
            // Reset to 0 so layout code stops reserving space for a hidden banner.
            CurrentBannerHeight = 0;
            OnBannerHid();
        }

        private void Retry(IBannerCallbackData data)
        {
            // Hiding first also unsubscribes Retry, so one failure callback cannot trigger a
            // second round. A failed load counts like a failed show.
            Hide();
            failCounter++;
            if (config.MaxFetchRetries > 0) { CoroutineManager.StartCoroutine(DelayedRetry()); }
            else { HAds.Banner.Show(this.config.PlacementID, currentPosition); }
        }

        private void Start()
        {
            HAds.Banner.OnShown += FinishFading;
            HAds.Banner.OnShown += Finalize;
            HAds.Banner.OnClicked += HandleClick;

            // Lets the base completion event report the display through OnDisplayed.
            OnCompleted.AddListener(s => OnDisplayed.Invoke(s));

            if (showOnStart) { TryShow(null); }
        }

        private void OnDestroy()
        {
            HAds.Banner.OnShown -= FinishFading;
            HAds.Banner.OnShown -= Finalize;
            HAds.Banner.OnClicked -= HandleClick;
            HAds.Banner.OnFailed -= Retry;
        }

        private void HandleClick(IBannerCallbackData data) { HandleClick(); }

        private void Finalize(IBannerCallbackData data)
        {
            failCounter = 0;
            CurrentBannerHeight = data.Height;
            OnBannerShown();
            Finalize(false, data.ProviderId);
        }

        private void FinishFading(IBannerCallbackData data) { FinishFading(); }

        private IEnumerator DelayedRetry()
        {
            // The waiting time is split evenly across retries, e.g. 10 s with 5 retries waits 2 s
            // between attempts. MaxFetchRetries must be above 0 here or the division is by zero.
            var wait = new WaitForSecondsRealtime(config.MaxWaitingTime / config.MaxFetchRetries);

            // Each failed show counts, and a shown banner listens again for its load failing,
            // so the loop ends on a success or once MaxFetchRetries failures are counted.
            while (failCounter <= config.MaxFetchRetries)
            {
                yield return wait;
                // The runner outlives this object; a destroyed displayer stops retrying.
                if (this == null) { yield break; }
                HAds.Banner.OnFailed -= Retry;
                HAds.Banner.OnFailed += Retry;
                if (HAds.Banner.Show(config.PlacementID, currentPosition)) { yield break; }
                failCounter++;
            }
            HAds.Banner.OnFailed -= Retry;

            // Reports a failed result with no provider once the retries run out; the next show
            // starts its own count.
            failCounter = 0;
            Finalize(true, null);
        }
    }
}
