using SELNOMEX.Utils.Configs.API;
using UnityEngine;

namespace Ellavik.Splash
{
    [CreateAssetMenu(fileName = "SplashAdConfig", menuName = "Configs/Ads/Splash Ad")]
    public class SplashAdConfig : AbstractConfig
    {
        /// <summary>
        /// Minimum seconds between splash ads, measured from the last completed ad.
        /// </summary>
        [SerializeField, Min(0)] private int timeThreshold;
        [SerializeField] private bool showSplashAd;

        public int TimeThreshold => timeThreshold;
        public bool ShowSplashAd => showSplashAd;
    }
}
