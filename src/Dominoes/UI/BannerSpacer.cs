using System.Collections;
using UnityEngine;
using SELNOMEX.Utils;
using Ellavik.Ads;
using UnityEngine.UI;

namespace Dominoes.UI
{
    /// <summary>
    /// This component is responsible for moving the attached rect transfrom according to the approeciate banner height.
    /// </summary>
    public class BannerSpacer : MonoBehaviour
    {
        /// <summary>
        /// Exposed to be able to get data form the canvas scaler.
        /// </summary>
        public CanvasScaler canvasScaler;
        /// <summary>
        /// Holds the deafult anchored position of attached rect transfrom.
        /// </summary>
        private Vector2 defaultAnchoredPos;
        /// <summary>
        /// The time to wait until checking for orientation change if needed.
        /// </summary>
        private const float CHECK_INTERVAL = 2;
        /// <summary>
        /// Holds the current screen orientation. Used for comparation.
        /// </summary>
        private ScreenOrientation currentOrientation = default;
        /// <summary>
        /// Stores the refrence of the recTransorm.
        /// </summary>
        RectTransform rectTransform = new RectTransform();

        #region Monobehaviour Callbacks
        /// <summary>
        /// Gets the currentOrientation, subscribe to the approiate events then start the check for orientation change.
        /// </summary>
        private void Start()
        {
            BannerDisplayer.OnBannerShown += UpdateBanner;
            BannerDisplayer.OnBannerHid += UpdateBanner;
            // The default position is captured before any banner offset is applied, so every later
            // update offsets from the same base.
            defaultAnchoredPos = GetComponent<RectTransform>().anchoredPosition;
            rectTransform = GetComponent<RectTransform>();
            currentOrientation = Screen.orientation;
            UpdateBanner();
            
            // Runs through a shared coroutine runner that outlives this object, so the loop ends
            // itself once this object is destroyed.
            CoroutineManager.StartCoroutine(CheckForOrientationChange());
        }

        /// <summary>
        /// Just a loop to check if orientation changed.
        /// </summary>
        private IEnumerator CheckForOrientationChange()
        {
            while (true)
            {
                yield return new WaitForSeconds(CHECK_INTERVAL);
                if (this == null)
                    yield break;
                if (Screen.orientation != currentOrientation)
                {
                    UpdateBanner();
                    // The stored orientation is updated only after the rect has been repositioned
                    // for the new one.
                    currentOrientation = Screen.orientation;
                }
            }
        }

        /// <summary>
        /// Just unsubscribes the approiate callbacks.
        /// </summary>
        private void OnDestroy()
        {
            // The banner events are static, so without unsubscribing they would keep a reference
            // to this destroyed component.
            BannerDisplayer.OnBannerShown -= UpdateBanner;
            BannerDisplayer.OnBannerHid -= UpdateBanner;
        }
        #endregion

        /// <summary>
        /// Updates the attached rect transform according to the banner height.
        /// </summary>
        private void UpdateBanner()
        {
            float ratio = 0;
            if (Screen.orientation == ScreenOrientation.Portrait
            || Screen.orientation == ScreenOrientation.PortraitUpsideDown)
            {
                // Converts the banner height from screen pixels to reference-resolution units;
                // with a reference height of 1920 on a 960-pixel screen, a 50-pixel banner moves
                // the rect up by 100.
                ratio = canvasScaler.referenceResolution.y / Screen.height;
            }
            
            // In landscape the ratio stays zero, so the rect returns to its default position
            // whatever the banner height.
            rectTransform.anchoredPosition = defaultAnchoredPos + Vector2.up * ratio * BannerDisplayer.CurrentBannerHeight;
        }
    }
}
