/*
 * Shows an interstitial ad through HAds and falls back to a timed wait and a fetch when no ad is
 * ready or the show fails. TryShow passes the base gate, then either shows at once, after
 * attaching end and click listeners and raising OnBeforeShow, or starts DelayedRetry. DelayedRetry
 * fades if configured, fetches if needed and, after MaxWaitingTime, calls ShowIfAble unless a
 * successful fetch already did. The shared awaitsDelayedFetch flag lets whichever comes first, the
 * fetch callback or the timeout, act once. When the ad ends, Finalize reports the result, raises
 * OnAfterShow, removes the listeners and clears beforeShowCalled.
 */
using System;
using System.Collections;
using SELNOMEX.Ads.API;
using SELNOMEX.Ads.Implementation;
using SELNOMEX.Utils;
using UnityEngine;

namespace Ellavik.Ads
{
    public class InterstitialDisplayer : AdDisplayer
    {
        public static event Action OnBeforeShow = () => { };
        public static event Action OnAfterShow = () => { };

        /// <summary>
        /// Kept per displayer so OnBeforeShow fires once per show attempt even when the retry path
        /// calls ShowIfAble later.
        /// </summary>
        public bool beforeShowCalled = false;

        /// <summary>
        /// True from the start of DelayedRetry until ShowIfAble runs. Both the timeout and
        /// HandleDelayedFetch check it, so only the first of them attempts the show.
        /// </summary>
        private bool awaitsDelayedFetch;

        protected override AdType AdKind => AdType.INTERSTITIAL;

        private void AddListeners()
        {
            HAds.Interstitial.OnEnded += FinishFading;
            HAds.Interstitial.OnEnded += Finalize;
            HAds.Interstitial.OnClicked += HandleClick;
        }
        private void RemoveListeners()
        {
            HAds.Interstitial.OnEnded -= FinishFading;
            HAds.Interstitial.OnEnded -= Finalize;
            HAds.Interstitial.OnClicked -= HandleClick;
        }

        private void HandleClick(IAdCallbackData data) { HandleClick(); }

        private void Finalize(IAdCallbackData data)
        {
            // A Failed result is reported as a failure together with the provider id. Any other
            // result counts as success.
            Finalize(data.Result == AdResult.Failed, data.ProviderId);
            FinalizeInterstitial();
        }
        private void FinalizeInterstitial()
        {
            OnAfterShow();
            RemoveListeners();
            beforeShowCalled = false;
        }

        private void FinishFading(IAdCallbackData data) { FinishFading(); }

        public void Show() { TryShow(null); }

        public void TryShow(Action callback)
        {
            this.callback = callback;
            if (!TryShow())
            {
                return;
            }
            
            if (!HAds.Interstitial.IsReady(config.PlacementID))
            {
                CoroutineManager.StartCoroutine(DelayedRetry());
                return;
            }

            // Listeners are attached before the show, so an end callback raised during TryShow is
            // still handled.
            AddListeners();
            OnBeforeShow();
            beforeShowCalled = true;
            if (HAds.Interstitial.TryShow(config.PlacementID))
            {
                OnDisplayed.Invoke(HAds.Interstitial.GetAdProviderName());
            }
            else { CoroutineManager.StartCoroutine(DelayedRetry()); }
        }

        private IEnumerator DelayedRetry()
        {
            if (config.HasFade) { Fade(); }

            awaitsDelayedFetch = true;
            // A fetch starts only when no ad is ready. If an ad was ready but the show failed, the
            // retry just waits the full time and tries again.
            if (!HAds.Interstitial.IsReady(config.PlacementID)) { DelayedFetch(); }

            yield return new WaitForSecondsRealtime(config.MaxWaitingTime);

            // A successful fetch has already run ShowIfAble and cleared the flag, so the timeout
            // does nothing.
            if (!awaitsDelayedFetch) yield break;

            ShowIfAble();
            awaitsDelayedFetch = false;
        }

        private void ShowIfAble()
        {
            // Skipped when TryShow already raised OnBeforeShow and added the listeners, so neither
            // happens twice for one attempt.
            if (!beforeShowCalled)
            {
                AddListeners();
                OnBeforeShow();
                beforeShowCalled = true;
            }
            if (HAds.Interstitial.TryShow(config.PlacementID))
            {
                awaitsDelayedFetch = false;
                OnDisplayed.Invoke(HAds.Interstitial.GetAdProviderName());
            }
            else
            {
                // Ends the fade and reports failure; FinalizeInterstitial then removes listeners
                // and resets beforeShowCalled. The timeout then has nothing left to do.
                awaitsDelayedFetch = false;
                FinishFading();
                Finalize(true, null);
                FinalizeInterstitial();
            }
        }

        private void DelayedFetch()
        {
            HAds.Interstitial.OnFetched += HandleDelayedFetch;
            HAds.Interstitial.Fetch(config.PlacementID);
        }

        private void HandleDelayedFetch(IAdCallbackData data)
        {
            // Unsubscribes first, so each fetch triggers this handler once. A failed fetch
            // subscribes and fetches again, repeating until a fetch completes or the flag is
            // cleared.
            HAds.Interstitial.OnFetched -= HandleDelayedFetch;

            if (!awaitsDelayedFetch) { return; }

            if (data.Result == AdResult.Completed) { ShowIfAble(); }
            else { DelayedFetch(); }
        }
    }
}
