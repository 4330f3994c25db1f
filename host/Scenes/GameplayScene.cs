/*
 * Builds the Gameplay scene in code. It makes a UI canvas with its controller, a separate board
 * canvas holding the Board, the main screen, the create-game popup, the game screen, an
 * orthographic camera over a board sprite, and a GameManager object. Build creates these in order
 * and then calls the four area builders, and that order matters. The game part reads
 * GameManager.hand and adds the game-end popups and GameEventExposer that the ads and settings
 * parts later find. Objects are looked up again by name across parts, such as "Start", "Resume",
 * "SettingsPanel", "GameScreen" and "Close", so a rename has to reach every lookup.
 */
using Dominoes;
using Dominoes.Gameplay;
using Dominoes.UI;
using Dominoes.UI.Utils;
using Ellavik.i18n;
using Ellavik.Interaction;
using Ellavik.Interaction.PlayerPrefStorageSys;
using Ellavik.Interaction.PlayerPrefStorageSys.UI;
using UnityEngine;
using UnityEngine.UI;
using static DominoesHost.Scenes.Build;

namespace DominoesHost.Scenes
{
    /// <summary>
    /// The Gameplay scene, loaded additively by the splash: camera over the board, the UI canvas
    /// (main screen, create-game popup, game screen) and the game objects.
    /// </summary>
    public static partial class GameplayScene
    {
        public const string Name = "Gameplay";

        public static void Build()
        {
            var canvas = Canvas("Canvas");
            var uiController = Add<UIController>(canvas);
            Set(uiController, "canvas", canvas.GetComponent<Canvas>());
            Add<OrientationManager>(canvas);
            Add<ScreenManager>(canvas);

            // The board lives on its own canvas. Its CanvasGroup is handed to the game screen, and
            // BoardCanvasFixer and CameraAdjuster both get the pair of canvases.
            var boardCanvas = Canvas("BoardCanvas", false);
            var boardGroup = Add<CanvasGroup>(boardCanvas);
            var board = Add<Dominoes.Board.Board>(Ui("Board", boardCanvas));
            var fixer = Add<BoardCanvasFixer>(boardCanvas);
            Set(fixer, "mainCanvas", canvas, "boardCanvas", boardCanvas);

            var popup = CreateGamePopupObject(canvas);
            MainScreenObject(canvas, popup);
            // The popup moves after MainScreen so it draws over the menu. The game screen is added
            // after this and draws over both.
            popup.transform.SetSiblingIndex(canvas.childCount - 1);
            var hand = GameScreenObject(canvas, boardGroup);

            var camera = Root("Main Camera");
            var cam = camera.AddComponent<Camera>();
            cam.orthographic = true;
            // Half the screen height as the orthographic size makes one world unit one screen
            // pixel. Centring the camera on the screen's midpoint, 15 units in front of the board
            // sprite at z 0, puts world pixels where screen pixels are.
            cam.orthographicSize = Screen.height / 2f;
            camera.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, -15f);
            var boardObject = Root("BoardSprite");
            var boardSprite = boardObject.AddComponent<SpriteRenderer>();
            // Missing art: a blank board picture, four screens wide, in the board canvas's pixel units.
            boardSprite.sprite = Sprite.Create(new Rect(0, 0, 4 * Program.PortraitHeight, 4 * Program.PortraitHeight), new Vector2(0.5f, 0.5f), 1f);
            boardSprite.sprite.name = "Board";
            boardObject.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            var adjuster = camera.AddComponent<CameraAdjuster>();
            Set(adjuster, "mainCanvas", canvas, "boardCanvas", boardCanvas);
            var cameraManager = camera.AddComponent<CameraManager>();
            Set(cameraManager, "board", boardSprite, "hand", hand);

            var managerObject = Root("GameManager");
            var manager = managerObject.AddComponent<GameManager>();
            // GameManager's board and hand are set here, before BuildGame, which reads hand to
            // find the game screen.
            manager.board = board;
            manager.hand = hand;
            managerObject.AddComponent<Mechanics>();

            // The game part must run first, because the ads and settings parts search for the
            // game-end popups and GameEventExposer it adds.
            BuildGame(canvas, managerObject);
            BuildAds(canvas);
            BuildSettings(canvas);
            BuildAnalytics(canvas);
        }

        // Each area adds its part of the scene in its own file, GameplayScene.<Area>.cs.
        static partial void BuildGame(Transform canvas, GameObject manager);
        static partial void BuildAds(Transform canvas);
        static partial void BuildSettings(Transform canvas);
        static partial void BuildAnalytics(Transform canvas);

        /// <summary>Main menu: play, settings (language, personalised ads), rate and more-games links.</summary>
        private static void MainScreenObject(Transform canvas, GameObject createGamePopup)
        {
            var screen = Ui("MainScreen", canvas);
            Add<MainScreen>(screen);
            Text(screen, "Title", "Dominoes");
            // Play only activates the create-game popup; starting a game is wired from the popup's
            // Start button.
            Listen(Button(screen, "Play", "Play").onClick, createGamePopup, nameof(GameObject.SetActive), true);
            // Resume starts inactive and is wired to the game screen by the game part.
            Button(screen, "Resume", "Resume", false);
            var settingsButton = Button(screen, "Settings", "Settings");
            var settings = Ui("SettingsPanel", screen, false);
            Listen(settingsButton.onClick, settings.gameObject, nameof(GameObject.SetActive), true);

            var rate = Button(screen, "Rate", "Rate us");
            var store = Add<StoreLinkDispatcher>(rate);
            Listen(rate.onClick, store, nameof(StoreLinkDispatcher.OpenRatingPage));

            var language = Ui("Language", settings, true, new Vector2(400, 100)).gameObject.AddComponent<Dropdown>();
            language.captionText = Text(language.transform, "Label", "");
            language.options.Add(new Dropdown.OptionData("English"));
            language.options.Add(new Dropdown.OptionData("Deutsch"));
            var switcher = Add<LanguageSwitcher>(language);
            // The options and the languages array list the same two languages in the same order.
            Set(switcher, "languages", new[] { "en-us", "de-de" });
            Set(Add<LanguageSetter>(language), "dropdown", language);
            Listen(language.onValueChanged, switcher, nameof(LanguageSwitcher.SwitchLanguage));

            // The personalised-ads toggle starts on.
            var ads = Toggle(settings, "PersonalisedAds", "Personalised ads", true);
            Add<AdConsentMediator>(ads);
            Listen(Button(settings, "Close", "Close").onClick, settings.gameObject, nameof(GameObject.SetActive), false);
        }

        /// <summary>The create-game popup (inactive): mode, points and difficulty toggle groups remembered in prefs.</summary>
        private static GameObject CreateGamePopupObject(Transform canvas)
        {
            var rect = Ui("CreateGamePopup", canvas, false);
            var popup = Add<CreateGamePopup>(rect);
            Text(rect, "Title", "New game");
            Set(popup,
                "gameModeToggles", ToggleGroup(rect, "GameMode", Assets.GameModeKey, "Draw", "Block", "AllFives"),
                "maxPointsToggles", ToggleGroup(rect, "MaxPoints", Assets.MaxPointsKey, "Points50", "Points100", "Points200"),
                "difficultyToggles", ToggleGroup(rect, "Difficulty", Assets.DifficultyKey, "Easy", "Medium", "Hard"));
            // No listener is attached yet; the game part looks this button up by name and connects
            // it to StartGame.
            Button(rect, "Start", "Start");
            Listen(Button(rect, "Close", "Close").onClick, rect.gameObject, nameof(GameObject.SetActive), false);
            return rect.gameObject;
        }

        private static Toggle[] ToggleGroup(Transform parent, string name, string keyPath, params string[] names)
        {
            var rect = Ui(name, parent);
            var group = Add<ToggleGroup>(rect);
            var toggles = new Toggle[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                // Every toggle starts off and belongs to the one group.
                toggles[i] = Toggle(rect, names[i], null, false, group);
            }
            var pref = Add<ToggleGroupPlayerPref>(rect);
            // The prefs component gets the same toggle array the popup receives.
            Set(pref, "toggles", toggles, "playerPrefKey", Asset<PlayerPrefKey>(keyPath));
            return toggles;
        }

        /// <summary>The game screen (inactive): mode and points texts, the hand, the deck, resume and tutorial panels.</summary>
        private static Hand GameScreenObject(Transform canvas, CanvasGroup boardGroup)
        {
            var rect = Ui("GameScreen", canvas, false);
            var screen = Add<GameScreen>(rect);
            var top = Ui("TopPanel", rect);
            var mode = Text(top, "GameMode", "");
            var points = Text(top, "PointsMode", "");

            // The hand: a strip along the bottom; a tile dropped above its top edge goes to the board.
            var handRect = Ui("Hand", rect);
            handRect.anchorMax = new Vector2(1f, 0f);
            handRect.pivot = new Vector2(0.5f, 0f);
            // A 320-unit strip with its pivot on the bottom edge.
            handRect.sizeDelta = new Vector2(0f, 320f);
            var placeholder = Ui("TilePlaceholder", handRect);
            var hand = Add<Hand>(handRect);
            Set(hand, "tilePlaceholder", placeholder);

            var deckRect = Ui("DeckPanel", rect);
            var deck = Add<Deck>(deckRect);
            Set(deck, "tileAmountInDeckText", Text(deckRect, "Count", ""));

            // The tutorial starts inactive; the game part wires its Got it button and moves it to
            // the top of the game screen.
            var tutorial = Ui("TutorialScreen", rect, false);
            Text(tutorial, "Message", "Tap a tile that fits an open end, or drag it to the end you want.");

            Set(screen,
                "gameModeStrings", new[] { Str("mode_all_fives"), Str("mode_draw"), Str("mode_block") },
                "gameModeText", mode,
                "pointsModeText", points,
                "hand", handRect,
                "pointsModeTemplate", Str("points_mode"),
                "topPanel", top,
                "boardCanvasGroup", boardGroup,
                "tutorialScreen", tutorial.gameObject,
                "forceTutorialKey", Asset<PlayerPrefKey>(Assets.ForceTutorialKey));
            // The Hand is returned so Build can give it to the camera manager and GameManager.
            return hand;
        }
    }
}
