using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Ellavik.Ads;
using SELNOMEX.Ads.Implementation;
using SELNOMEX.AdsMoPubMediation.Implementation;
using SELNOMEX.Utils.Configs.API;
using UnityEngine;

namespace DominoesHost
{
    /// <summary>
    /// The ad lines of the screen print: the banner at the bottom (as the ads stand-in shows it) and,
    /// with rects, where the game area and the menu begin above it; interstitials print when they
    /// cover and uncover the screen.
    /// </summary>
    public static class AdLines
    {
        private static bool watching;

        public static void Add(List<string> lines, bool rects)
        {
            if (!Live.Find<BannerDisplayer>().Any())
            {
                return;
            }
            var data = HConfigs.GetConfig<MoPubProviderConfig>()?.GetPlacementData(PlacementType.Banner);
            bool shown = data != null && MoPubAndroid.IsBannerShown(data.AppId);
            lines.Add(shown
                ? string.Format(CultureInfo.InvariantCulture, "banner: shown at the bottom, {0:0} px high", BannerDisplayer.CurrentBannerHeight)
                : "banner: none");
            if (!rects)
            {
                return;
            }
            var areas = Live.Find<BoardAreaControl>().Select(c => (RectTransform)Scenes.Build.Get(c, "boardRect"));
            foreach (var rect in areas.Concat(Live.Find<Dominoes.UI.BannerSpacer>().Select(s => (RectTransform)s.transform)))
            {
                var corners = new Vector3[4];
                rect.GetWorldCorners(corners);
                lines.Add(string.Format(CultureInfo.InvariantCulture, "{0}: bottom at y={1:0}", rect.name, corners.Min(c => c.y)));
                if (rect.GetComponentInChildren<Dominoes.Gameplay.Hand>(true) is Dominoes.Gameplay.Hand hand)
                {
                    ((RectTransform)hand.transform).GetWorldCorners(corners);
                    lines.Add(string.Format(CultureInfo.InvariantCulture, "  Hand: bottom at y={0:0}", corners.Min(c => c.y)));
                }
            }
        }

        /// <summary>
        /// Prints how each banner request ends, and the interstitial displayers' before / after show
        /// events (subscribed once per process).
        /// </summary>
        public static void Watch(BannerDisplayer banner)
        {
            banner.OnFinalized.AddListener(() => System.Console.WriteLine(BannerDisplayer.CurrentBannerHeight > 0
                ? "[screen] banner request done: banner shown"
                : "[screen] banner request done: no banner (refused, or its load failed and the retries are used up)"));
            if (watching)
            {
                return;
            }
            watching = true;
            InterstitialDisplayer.OnBeforeShow += () => System.Console.WriteLine("[screen] OnBeforeShow: an interstitial is about to cover the screen");
            InterstitialDisplayer.OnAfterShow += () => System.Console.WriteLine("[screen] OnAfterShow: the interstitial is over");
        }
    }
}
