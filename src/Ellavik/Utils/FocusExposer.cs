/*
 * Raises inspector events when the app pauses, and again when it resumes after a long enough
 * pause. If disableOnInterstitial is set, pause events arriving between InterstitialDisplayer's
 * before-show and after-show events are ignored.
 */
using Ellavik.Ads;
using UnityEngine;
using UnityEngine.Events;

namespace Ellavik.Utils
{
    public class FocusExposer : MonoBehaviour
    {
        #region Field(s)

        [SerializeField]
        private bool disableOnInterstitial;
        [SerializeField]
        private float focusLostInterval;

        public UnityEvent OnFocusLost;
        public UnityEvent OnFocusGained;

        private bool skipMode;
        private float pauseTime;

        #endregion

        #region Method(s)

        private void Start()
        {
            if (!disableOnInterstitial)
            {
                return;
            }

            InterstitialDisplayer.OnBeforeShow += OnBeforeShow;
            InterstitialDisplayer.OnAfterShow += OnAfterShow;
        }

        private void OnDestroy()
        {
            // Removing handlers that were never added is harmless, so this runs whether or not
            // Start subscribed.
            InterstitialDisplayer.OnBeforeShow -= OnBeforeShow;
            InterstitialDisplayer.OnAfterShow -= OnAfterShow;
        }

        private void OnAfterShow()
        {
            skipMode = false;
        }

        private void OnBeforeShow()
        {
            skipMode = true;
        }

        private void OnApplicationPause(bool isPaused)
        {
            if (skipMode)
            {
                return;
            }

            if (isPaused)
            {
                pauseTime = Time.realtimeSinceStartup;
                OnFocusLost.Invoke();

                return;
            }

            // Example: with focusLostInterval 30 and a pause at 100 s, resuming at 125 s gives 25,
            // so no event fires; resuming at 140 s gives 40, and OnFocusGained fires.
            var timeToResume = Time.realtimeSinceStartup - pauseTime;
            if (focusLostInterval < timeToResume)
            {
                OnFocusGained.Invoke();
            }
        }

        #endregion
    }
}
