/*
 * Keeps the banner in step with the displayer's ad blockers: when a blocker reports blocking, the
 * banner is hidden, and when one stops, a bottom-centre banner is requested only if the current
 * banner height is zero.
 */
using Ellavik.Ads;
using SELNOMEX.Ads.API;
using UnityEngine;

namespace FennoVo.Utils
{
    [RequireComponent(typeof(BannerDisplayer))]
    public class BannerDisplayManager : MonoBehaviour
    {
        private BannerDisplayer displayer;

        private void Awake()
        {
            displayer = GetComponent<BannerDisplayer>();
            
            foreach (var adBlocker in displayer.AdBlockers)
            {
                adBlocker.OnStateChanged += MonitorChange;
            }
        }

        private void MonitorChange(bool isBlocking)
        {
            if (isBlocking)
            {
                displayer.Hide();
            }
            else if (BannerDisplayer.CurrentBannerHeight == 0)
            {
                displayer.TryShow(null, BannerPosition.BottomCenter);
            }
        }

        private void OnDestroy()
        {
            foreach (var adBlocker in displayer.AdBlockers)
            {
                // Detaches the same handlers added in Awake, so blockers do not call into a
                // destroyed component.
                adBlocker.OnStateChanged -= MonitorChange;
            }
        }
    }
}
