using System.Collections.Generic;
using Dominoes.UI;
using Dominoes.Utils;
using Ellavik.Ads;
using Ellavik.Utils;
using FennoVo.Utils;
using UnityEngine;
using UnityEngine.UI;
using static DominoesHost.Scenes.Build;

namespace DominoesHost.Scenes
{
    /// <summary>
    /// The ad part of the Gameplay scene: the bottom banner (BannerDisplayer and BannerDisplayManager;
    /// the popups carry VisibilityAdBlockers that hide it while open), the game area and the menu
    /// kept above it (BoardAreaControl, BannerSpacer), and the interstitial between rounds (fetched
    /// when the game screen opens, shown by a round-end popup's Continue).
    /// </summary>
    public static partial class GameplayScene
    {
        public const string BannerAdConfig = "Ads/BannerAdConfig";
        public const string RoundAdConfig = "Ads/RoundAdConfig";

        static partial void BuildAds(Transform canvas)
        {
            // The layout was made for a 1080x1920 screen: one reference unit is one pixel there.
            canvas.GetComponent<CanvasScaler>().referenceResolution = new Vector2(Program.PortraitWidth, Program.PortraitHeight);

            var blockers = new List<Object>();
            foreach (var popup in AdPopups(canvas))
            {
                blockers.Add(popup.GetComponent<VisibilityAdBlocker>() ?? popup.AddComponent<VisibilityAdBlocker>());
            }
            var bannerRect = Ui("Banner", canvas);
            var banner = Add<BannerDisplayer>(bannerRect);
            var blockerList = new InterfaceWrapperList(typeof(IAdBlocker));
            Set(blockerList, "sources", blockers);
            Set(banner, "config", Asset<AdConfig>(BannerAdConfig), "showOnStart", true, "blockers", blockerList);
            Add<BannerDisplayManager>(bannerRect);

            var gameScreen = canvas.GetComponentInChildren<GameScreen>(true);
            var mainScreen = canvas.GetComponentInChildren<MainScreen>(true);
            var scaler = canvas.GetComponent<CanvasScaler>();
            Set(Add<BoardAreaControl>(bannerRect), "canvasScaler", scaler, "boardRect", gameScreen.transform);
            Add<BannerSpacer>(mainScreen).canvasScaler = scaler;

            var roundAdRect = Ui("RoundAd", canvas);
            var roundAd = Add<InterstitialDisplayer>(roundAdRect);
            Set(roundAd, "config", Asset<AdConfig>(RoundAdConfig), "fade", Image(roundAdRect, "Fade"), "fadeAlpha", 0.8f);
            Listen((UnityEngine.Events.UnityEvent)Get(Add<EnableExposer>(gameScreen), "OnEnableEvent"), roundAd, nameof(AdDisplayer.Fetch));
            foreach (var popup in canvas.GetComponentsInChildren<GameEndPopup>(true))
            {
                var next = popup.name.Contains("Round") ? Child(popup.transform, "Continue") : null;
                if (next != null && next.GetComponent<Button>() is Button button)
                {
                    Listen(button.onClick, roundAd, nameof(InterstitialDisplayer.Show));
                }
            }
            AdLines.Watch(banner);
        }

        /// <summary>The popups the banner gives way to: create-game, settings and the game-end popups.</summary>
        private static IEnumerable<GameObject> AdPopups(Transform canvas)
        {
            foreach (var popup in canvas.GetComponentsInChildren<CreateGamePopup>(true))
            {
                yield return popup.gameObject;
            }
            if (Child(canvas, "SettingsPanel") is Transform settings)
            {
                yield return settings.gameObject;
            }
            foreach (var popup in canvas.GetComponentsInChildren<GameEndPopup>(true))
            {
                yield return popup.gameObject;
            }
        }
    }
}
