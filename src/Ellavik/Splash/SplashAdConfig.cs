/*
 * Asset holding splash-ad settings on top of the shared ad configuration: whether to show the
 * splash ad, and a time threshold that Min(0) keeps non-negative in the inspector.
 */
using UnityEngine;

namespace Ellavik.Splash
{
    [CreateAssetMenu(fileName = "SplashAdConfig", menuName = "Configs/SplashAd")]
    public class SplashAdConfig : Ellavik.Ads.AdConfig
    {
        [SerializeField]
        private bool showSplashAd;
        [SerializeField, Min(0)]
        private int timeThreshold;

        public bool ShowSplashAd
        {
            get
            {
                return showSplashAd;
            }
        }

        public int TimeThreshold
        {
            get
            {
                return timeThreshold;
            }
        }
    } 
}
