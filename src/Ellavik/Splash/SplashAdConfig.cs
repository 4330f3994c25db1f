using UnityEngine;

namespace Ellavik.Splash
{
    [CreateAssetMenu(fileName = "SplashAdConfig", menuName = "Configs/SplashAd")]
    public class SplashAdConfig : Ellavik.Ads.AdConfig
    {
        [SerializeField]
        private bool showSplashAd;
        /// <summary>
        /// TimeThreshold exposes this value unchanged; its unit is not set here.
        /// </summary>
        [SerializeField]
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
