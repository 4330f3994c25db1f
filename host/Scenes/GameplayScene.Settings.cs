using System.Linq;
using Dominoes.UI;
using Dominoes.UI.Utils;
using Ellavik.Interaction;
using Ellavik.Interaction.BackButton;
using Ellavik.Rater;
using Ellavik.UUI.Colors;
using Ellavik.Utils;
using UnityEngine;
using UnityEngine.UI;
using static DominoesHost.Scenes.Build;

namespace DominoesHost.Scenes
{
    /// <summary>
    /// Settings area of the Gameplay scene: colour schemes (ColorMediator over the canvas, tweakers
    /// on backgrounds, texts and buttons, a settings button per scheme), the more-games link, the
    /// rate-us window shown on a won game, back-key connectors on popups, orientation-bound titles,
    /// popup sizes per screen type and the focus watcher.
    /// </summary>
    public static partial class GameplayScene
    {
        static partial void BuildSettings(Transform canvas)
        {
            var main = Child(canvas, "MainScreen");
            var settings = Child(main, "SettingsPanel");
            var createGame = Child(canvas, "CreateGamePopup");
            var gameScreen = Child(canvas, "GameScreen");

            // The game is portrait while the splash shows; from here on it follows the device.
            var fixer = Add<OrientationFixer>(Root("OrientationFixer").transform);
            Set(fixer, "desiredOrientation", ScreenOrientation.AutoRotation);

            // Colour schemes: every tweaker under the canvas follows the active scheme.
            Add<ColorMediator>(canvas);
            Backdrop(main);
            Backdrop(settings);
            Backdrop(createGame);
            Tint(Child(main, "Title").GetComponent<Text>());
            foreach (var name in new[] { "Play", "Resume", "Settings", "Rate" })
            {
                Tint(Child(main, name).GetComponent<Button>());
            }
            Tint(Child(createGame, "Start").GetComponent<Button>());
            foreach (var scheme in Resources.LoadAll<ColorBroker>("ColorBrokers"))
            {
                var button = Button(settings, "Colors" + scheme.name, scheme.name + " colours");
                Listen(button.onClick, scheme, nameof(ColorBroker.SetActive));
                Tint(button);
            }

            var moreGames = Button(main, "MoreGames", "More games");
            var link = Add<LinkButton>(moreGames);
            Set(link, "redirectUrl", "https://play.google.com/store/search?q=dominoes&c=apps");
            Listen(moreGames.onClick, link, nameof(LinkButton.OpenBrowser));
            Tint(moreGames);

            // The title has a portrait and a landscape form.
            Set(Add<ToggleOnOrientationChange>(Child(main, "Title")), "checkOnstart", true);
            var wide = Text(main, "TitleLandscape", "Dominoes  ·  All Fives  ·  Draw  ·  Block");
            wide.transform.SetSiblingIndex(2);
            var landscape = System.Enum.ToObject(typeof(ToggleOnOrientationChange).GetNestedType("Mode", System.Reflection.BindingFlags.NonPublic), 1);
            Set(Add<ToggleOnOrientationChange>(wide), "checkOnstart", true, "mode", landscape);
            Tint(wide);

            foreach (var popup in new[] { settings, createGame })
            {
                Set(Add<ScreenTypeSizeChanger>(popup), "rectTransform", popup, "tabletScale", new Vector3(0.8f, 0.8f, 1f));
                Set(Add<BackButtonConnector>(Child(popup, "Close")), "priority", 10);
            }

            // Back on a game-end popup (the game area's) goes to the menu, as its Menu button does.
            foreach (var end in canvas.GetComponentsInChildren<GameEndPopup>(true))
            {
                var menu = end.GetComponentsInChildren<Button>(true).FirstOrDefault(b => b.name == "Menu");
                if (menu != null)
                {
                    Set(Add<BackButtonConnector>(menu), "priority", 10);
                }
            }

            BuildRater(canvas);

            var focus = Add<FocusExposer>(canvas);
            Set(focus, "disableOnInterstitial", true, "focusLostInterval", 5f);
            Listen(focus.OnFocusGained, gameScreen.GetComponent<GameScreen>(), nameof(GameScreen.ShowResumePanel));
        }

        /// <summary>The rate-us window over everything, asked for whenever a game is won.</summary>
        private static void BuildRater(Transform canvas)
        {
            var rater = Ui("Rater", canvas);
            var window = Ui("RateUsWindow", rater, false);
            Backdrop(window);
            Text(window, "Message", "Enjoying Dominoes? Please rate us!");
            var state = Add<InstantAnimationProvider>(window);
            var rateUs = Add<RateUsWindow>(rater);
            Set(rateUs, "state", state);
            var displayer = Add<BasicRaterDisplayer>(rater);
            Set(Get(displayer, "config"), "source", Asset<RaterSettings>("RaterSettings"));

            var rate = Button(window, "RateNow", "Rate now");
            var store = Add<StoreLinkDispatcher>(rate);
            Listen(rate.onClick, store, nameof(StoreLinkDispatcher.OpenRatingPage));
            Listen(rate.onClick, rateUs, nameof(RateUsWindow.MarkRated));
            Listen(rate.onClick, rateUs, nameof(RateUsWindow.Hide));
            var later = Button(window, "Later", "Later");
            Listen(later.onClick, rateUs, nameof(RateUsWindow.MarkUnrated));
            Listen(later.onClick, rateUs, nameof(RateUsWindow.Hide));
            Set(Add<BackButtonConnector>(later), "priority", 30);
            Tint(rate);
            Tint(later);

            // The game asks for a rating when it is won (the game area's GameEventExposer).
            var games = Resources.FindObjectsOfTypeAll<GameEventExposer>().First();
            var onWin = Add<EventExposer>(rater);
            Set(onWin, "targetSource", games, "eventName", nameof(GameEventExposer.OnGameWon));
            Listen(onWin.OnEventFired, displayer, nameof(BasicRaterDisplayer.TryShowRater));
        }

        /// <summary>A panel-coloured (main screen: background-coloured) image behind the other children.</summary>
        private static void Backdrop(Transform parent)
        {
            var image = Image(parent, "Background");
            image.transform.SetSiblingIndex(0);
            Set(Add<GraphicColorTweaker>(image), "key", Key(parent.name == "MainScreen" ? "Background" : "Panel"));
        }

        private static void Tint(Text text)
        {
            Set(Add<GraphicColorTweaker>(text), "key", Key("Text"));
        }

        private static void Tint(Button button)
        {
            Set(Add<SelectableColorTweaker>(button), "normalColor", Key("ButtonNormal"), "highlightedColor", Key("ButtonHighlighted"),
                "pressedColor", Key("ButtonPressed"), "disabledColor", Key("ButtonDisabled"));
        }

        private static ColorKey Key(string name) => Asset<ColorKey>("ColorKeys/" + name);
    }
}
