/*
 * Builds the in-game UI and its wiring. Starting from GameManager's hand, it finds the game screen
 * and adds both player panels, the flying-points and points-shower effects, the opponent tile
 * revealer, the draw pile, the notifications, a tester panel and the four game-end popups. It then
 * fills GameManager's fields and hooks buttons to its methods. Helpers create objects under a
 * parent and return the component the caller wires next. Shared pieces, such as the two points
 * text rects and the notification logger, are made once and handed to several components. It
 * relies on Build having set GameManager.hand and added Mechanics, and it adds the
 * GameEventExposer and game-end popups that the ads and settings parts look up afterwards.
 */
using System.Collections.Generic;
using Dominoes;
using Dominoes.Gameplay;
using Dominoes.UI;
using Ellavik.Analytics;
using FennoVo.InGameNotificationSystem;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using static DominoesHost.Scenes.Build;

namespace DominoesHost.Scenes
{
    /// <summary>
    /// The game's part of the Gameplay scene: the prefabs, the game screen's players, deck,
    /// revealer, points and notifications, the game-end popups, and the game objects (Mechanics,
    /// Timer, sounds, analytics) with GameManager's fields.
    /// </summary>
    public static partial class GameplayScene
    {
        static partial void BuildGame(Transform canvas, GameObject manager)
        {
            Prefabs.Register();
            var game = manager.GetComponent<GameManager>();
            // The game screen is reached as the hand's parent, so Hand must stay a direct child of
            // the GameScreen object.
            var screenRect = (RectTransform)game.hand.transform.parent;
            var screen = screenRect.GetComponent<GameScreen>();
            var mainScreen = canvas.GetComponentInChildren<MainScreen>(true);
            var popup = canvas.GetComponentInChildren<CreateGamePopup>(true);

            var ui = canvas.GetComponent<UIController>();
            Set(ui, "screens", new UIScreen[] { mainScreen, screen });
            // "Resume" is the inactive button MainScreenObject made; the game screen takes it as
            // its resume panel.
            var resume = Child(mainScreen.transform, "Resume").GetComponent<Button>();
            Set(screen, "resumePanel", resume.gameObject);
            Listen(resume.onClick, ui, nameof(UIController.ShowGameScreen));
            var tutorial = (GameObject)Get(screen, "tutorialScreen");
            // Got it only deactivates the tutorial object itself.
            Listen(Button(tutorial.transform, "GotIt", "Got it").onClick, tutorial, nameof(GameObject.SetActive), false);

            // Players: the opponent (face-down hand, revealed at round end) at the top, the human above the hand.
            var top = (RectTransform)Get(screen, "topPanel");
            // A 240-unit strip along the top edge; Place puts its pivot on the top edge.
            Place(top, new Vector2(0, 1), new Vector2(1, 1), new Vector2(0, 240), Vector2.zero);
            var notifications = Ui("Notifications", screenRect);
            var logger = Logger(notifications);
            // Anchored to the top, y = -240 puts the opponent panel directly under the 240-unit
            // top panel.
            var ai = PlayerPanel(screenRect, "OpponentPanel", "Opponent", true, -240f, out var aiHand);
            // Anchored to the bottom, y = 340 lifts the human panel just clear of the 320-unit
            // hand strip.
            var human = PlayerPanel(screenRect, "YouPanel", "You", false, 340f, out _);
            // The two points texts are the targets that the flying points and the points shower
            // move toward.
            var humanPoints = (RectTransform)((Text)Get(human, "pointsText")).transform;
            var aiPoints = (RectTransform)((Text)Get(ai, "pointsText")).transform;

            var flying = Add<FlyingPointsManager>(Ui("FlyingPoints", screenRect));
            // The round score panel sits under the flying-points object, so it moves and fades
            // with that manager's objects.
            var roundScore = Ui("RoundScorePanel", flying.transform, true, new Vector2(300, 120));
            Set(flying,
                "flyingPointPrefab", Resources.Load<FlyingPoint>(Prefabs.FlyingPoint),
                "aiPointsRect", aiPoints, "humanPointsRect", humanPoints,
                "roundScoreTargetRect", roundScore,
                "roundScoreCanvasGroup", Add<CanvasGroup>(roundScore),
                "roundScoreText", Text(roundScore, "Value", "0"),
                "notificationLogger", logger);
            // The hand gets the same manager as the screen and GameManager, so points from a
            // played tile use the one shared set of targets.
            Set(game.hand, "flyingPointsManager", flying);

            // The revealer sits on the opponent's HandPanel, the parent of the tiles. It opens to
            // the height HandPanel has now and closes to 0, collapsing the panel.
            var revealerRect = (RectTransform)aiHand.parent;
            var revealer = Add<TileRevealer>(revealerRect);
            Set(revealer, "tilesParent", aiHand, "flyingPointsManager", flying, "openedSizeDeltaY", revealerRect.sizeDelta.y, "closedSizeDeltaY", 0f);

            var showerRect = Ui("PointsShowerPanel", screenRect, true, new Vector2(300, 120));
            var shower = Add<PointsShower>(showerRect);
            Set(shower, "rect", showerRect, "pointsText", Text(showerRect, "Points", ""), "humanPointsRect", humanPoints, "aiPointsRect", aiPoints);
            Set(screen, "playerInfos", new List<PlayerInfo> { human, ai }, "pointShower", shower, "aiTileRevealer", revealer);

            var deck = screenRect.GetComponentInChildren<Deck>(true);
            // The opponent's tiles parent goes to the deck manager as well, as its
            // opponentHandTiles.
            var deckManager = DeckObject(deck, aiHand);

            // The skip notice takes the opponent panel's world position as it stands during the
            // build.
            var aiNote = NotificationBox(Ui("AiSkipNotification", notifications, true, new Vector2(600, 100)), ai.transform.position);
            var simple = Add<SimpleNotification>(aiNote);
            Set(simple, "notificationDisplayer", aiNote.GetComponent<NotificationDisplayer>());
            var inGame = Add<InGameNotifications>(notifications);
            Set(inGame, "notificationLogger", logger, "aiSimpleNotification", simple,
                "notificationValues", Asset<NotificationValues>("NotificationValues"));

            var menu = Button(top, "Menu", "Menu");
            var tester = Add<GameTester>(screenRect);
            // The tester buttons panel starts inactive; GameTester gets it as its testerBtns.
            var testerButtons = Ui("TesterButtons", screenRect, false);
            Set(tester, "testerBtns", testerButtons.gameObject, "deck", deck,
                "deckTilesAmount", Text(testerButtons, "TilesInDeck", ""), "notificationLogger", logger);
            Listen(Button(testerButtons, "RemoveTileFromDeck", "Remove deck tile").onClick, tester, nameof(GameTester.RemoveTileFromDeck));
            Listen(Button(testerButtons, "AddPoint", "+1 point").onClick, tester, nameof(GameTester.IncreasePlayerScore));

            // Game objects beside GameManager.
            manager.AddComponent<GameEventExposer>();
            manager.AddComponent<Timer>();
            var sound = manager.AddComponent<SoundManager>();
            // Each clip is 4410 samples of mono at 44100 Hz, i.e. 0.1 s, and is not streamed.
            Set(sound, "audioSource", manager.AddComponent<AudioSource>(),
                "getTileClip", AudioClip.Create("get_tile", 4410, 1, 44100, false),
                "putTileClip", AudioClip.Create("put_tile", 4410, 1, 44100, false));
            manager.AddComponent<Dominoes.Analytics>();

            // The popups are made before GameManager is filled because their buttons call
            // GameManager methods.
            EndPopups(canvas, game);
            Set(game, "createGamePopup", popup, "gameScreen", screen, "deck", deck, "deckManager", deckManager,
                "mechanics", manager.GetComponent<Mechanics>(), "inGameNotifications", inGame, "flyingPointsManager", flying);
            Listen(menu.onClick, game, nameof(GameManager.GoToMainMenu));
            // "Start" is the button CreateGamePopupObject made without a listener; it is wired
            // here.
            var start = Child(popup.transform, "Start").GetComponent<Button>();
            Listen(start.onClick, game, nameof(GameManager.StartGame));

            // Drawn last, over the game: the notices, then the tutorial.
            notifications.SetSiblingIndex(screenRect.childCount - 1);
            tutorial.transform.SetSiblingIndex(screenRect.childCount - 1);
        }

        /// <summary>Anchors, size and position: a strip along an edge or a box at a point.</summary>
        private static RectTransform Place(RectTransform rect, Vector2 anchorMin, Vector2 anchorMax, Vector2 size, Vector2 at)
        {
            rect.anchorMin = anchorMin;
            rect.anchorMax = anchorMax;
            // The pivot is centred horizontally and sits on the anchored edge. A strip at the top
            // (anchor y 1) is offset downward by a negative y, and one at the bottom (anchor y 0)
            // is offset upward by a positive y.
            rect.pivot = new Vector2(0.5f, anchorMin.y);
            rect.sizeDelta = size;
            rect.anchoredPosition = at;
            return rect;
        }

        /// <summary>A player's panel: name, points, hand tiles parents (portrait / landscape) and the tiles' fly-in points.</summary>
        private static PlayerInfo PlayerPanel(Transform parent, string name, string label, bool isAI, float y, out Transform tiles)
        {
            // The panel is full-width with a zero width delta and 265 units tall. The opponent's
            // panel is anchored to the top edge, the human's to the bottom.
            var rect = Place(Ui(name, parent), new Vector2(0, isAI ? 1 : 0), new Vector2(1, isAI ? 1 : 0), new Vector2(0, 265), new Vector2(0, y));
            var info = Add<PlayerInfo>(rect);
            var avatar = Image(rect, "InactiveAvatar");
            var nameText = Text(rect, "Name", label);
            var points = Text(rect, "Points", "0");
            var handPanel = Ui("HandPanel", rect);
            tiles = Ui("Tiles", handPanel);
            var tilesLandscape = Ui("TilesLandscape", handPanel);
            if (isAI)
            {
                // Only the opponent's tiles get a layout here. Portrait tiles use 115 units of top
                // padding and 10 units of spacing.
                var layout = Add<HorizontalLayoutGroup>(tiles);
                layout.padding.top = 115;
                layout.spacing = 10;
                Add<OpponentHandPaddingFixer>(tiles);
                Add<HorizontalLayoutGroup>(tilesLandscape);
            }
            // Tiles uses mode 0 and TilesLandscape mode 1, the value the settings part passes for
            // its landscape title.
            Set(Add<ToggleOnOrientationChange>(tiles), "checkOnstart", true, "mode", 0);
            Set(Add<ToggleOnOrientationChange>(tilesLandscape), "checkOnstart", true, "mode", 1);
            Set(info, "isAI", isAI, "inactiveAvatar", avatar, "name", nameText, "pointsText", points,
                "tilesParent", tiles, "tilesParentLandscape", tilesLandscape,
                "tileStartPosition", Ui("TileStart", rect, true, Vector2.zero), "tileStartPositionLandscape", Ui("TileStartLandscape", rect, true, Vector2.zero));
            return info;
        }

        /// <summary>The draw pile: off screen to the left until opened, 14 face-down tiles (what a deal leaves).</summary>
        private static DeckManager DeckObject(Deck deck, Transform opponentHand)
        {
            var rect = (RectTransform)deck.transform;
            rect.anchorMin = rect.anchorMax = new Vector2(0.5f, 0.5f);
            rect.sizeDelta = new Vector2(900, 500);
            // It starts one screen width to the left of centre, using the width read during the
            // build.
            rect.anchoredPosition = new Vector2(-Screen.width, 0);
            var manager = Add<DeckManager>(rect);
            var tiles = new List<DeckTile>();
            for (int i = 0; i < 14; i++)
            {
                var tile = Ui("DeckTile" + (i + 1), rect, true, Prefabs.TileSize);
                // Two rows of seven tiles, 120 units apart at x -360 to 360, with y 130 for the
                // first seven and -130 for the rest. For example, tile i = 9 gives 9 % 7 = 2, so x
                // = (2 - 3) * 120 = -120 and y = -130.
                tile.anchoredPosition = new Vector2((i % 7 - 3) * 120, i < 7 ? 130 : -130);
                tile.gameObject.AddComponent<Image>();
                tile.gameObject.AddComponent<Button>();
                var images = Image(tile, "Images");
                var deckTile = Add<DeckTile>(tile);
                // The tile's "Images" child is set as its allImages.
                Set(deckTile, "allImages", images.gameObject);
                tiles.Add(deckTile);
            }
            Set(manager, "deck", deck, "tiles", tiles, "opponentHandTiles", opponentHand, "animDuration", 0.5f,
                "openAnimEase", DG.Tweening.Ease.OutQuad, "closeAnimEase", DG.Tweening.Ease.InQuad, "aiDrawEase", DG.Tweening.Ease.OutQuad);
            return manager;
        }

        /// <summary>
        /// Created on the first NotificationBox call and reused after, so every notification shares
        /// one timing asset.
        /// </summary>
        private static NotificationConfigs notificationConfigs;

        /// <summary>A notification: its text, a canvas group to fade and the shared show / hide timing.</summary>
        private static RectTransform NotificationBox(RectTransform rect, Vector3 at, bool log = false)
        {
            if (notificationConfigs == null)
            {
                notificationConfigs = ScriptableObject.CreateInstance<NotificationConfigs>();
                notificationConfigs.name = "NotificationConfigs";
                // Showing and hiding both take 0.3 s.
                notificationConfigs.showAnimDuration = notificationConfigs.hideAnimDuration = 0.3f;
            }
            // Log entries get the LogNotificationDisplayer variant; the others get the plain
            // displayer.
            var displayer = log ? Add<LogNotificationDisplayer>(rect) : Add<NotificationDisplayer>(rect);
            displayer.textObject = Text(rect, "Text", "");
            displayer.canvasGroup = Add<CanvasGroup>(rect);
            displayer.displayerConfigs = notificationConfigs;
            rect.position = at;
            return rect;
        }

        /// <summary>The notification log: two entries it takes turns with.</summary>
        private static NotificationLogger Logger(Transform parent)
        {
            var rect = Ui("LogNotifications", parent, true, new Vector2(900, 300));
            for (int i = 1; i <= 2; i++)
            {
                // Both entries, 900 by 100, start at the log's own position inside its 900 by 300
                // rect.
                NotificationBox(Ui("Log" + i, rect, true, new Vector2(900, 100)), rect.position, true);
            }
            // The logger is added after both entries exist under its object.
            return Add<NotificationLogger>(rect);
        }

        /// <summary>The four game-end popups (inactive) and their manager: won / lost game, won / lost round.</summary>
        private static void EndPopups(Transform canvas, GameManager game)
        {
            var manager = Add<GameEndPopupsManager>(Ui("GameEndPopups", canvas));
            // The array order is what maps the popups onto gameWin, gameLose, roundWin and
            // roundLose below.
            var popups = new[]
            {
                EndPopup(manager.transform, "GameWonPopup", "You won the game!", false, game),
                EndPopup(manager.transform, "GameLostPopup", "You lost the game", false, game),
                EndPopup(manager.transform, "RoundWonPopup", "You won the round!", true, game),
                EndPopup(manager.transform, "RoundLostPopup", "You lost the round", true, game),
            };
            Set(manager, "gameWin", popups[0], "gameLose", popups[1], "roundWin", popups[2], "roundLose", popups[3]);
        }

        /// <summary>
        /// Builds one inactive popup with a result row per player and two buttons that each hide it
        /// and then call a GameManager method. The ads part finds round popups by "Round" in their
        /// name and by their "Continue" child, and the settings part looks up the "Menu" button by
        /// name.
        /// </summary>
        private static GameEndPopup EndPopup(Transform parent, string name, string title, bool round, GameManager game)
        {
            var rect = Ui(name, parent, false);
            var popup = Add<GameEndPopup>(rect);
            Text(rect, "Title", title);
            var results = new List<PlayerResults>();
            // The results list keeps this order: You first, Opponent second.
            foreach (var player in new[] { "You", "Opponent" })
            {
                var row = Ui(player + "Panel", rect);
                Text(row, "Name", player);
                Text(row, "RoundLabel", "Round");
                var roundScore = Text(row, "Round", "0");
                Text(row, "TotalLabel", "Total");
                var result = Add<PlayerResults>(row);
                Set(result, "roundScore", roundScore, "totalScore", Text(row, "Total", "0"));
                results.Add(result);
            }
            Set(popup, "results", results, "winRuleTemplate", Str("win_rule"), "winRule", Text(rect, "WinRule", ""));
            var next = round ? Button(rect, "Continue", "Continue") : Button(rect, "NewGame", "New game");
            // The popup is hidden first, then the game call runs: NextRound for a round popup,
            // NewGame otherwise.
            Listen(next.onClick, rect.gameObject, nameof(GameObject.SetActive), false);
            Listen(next.onClick, game, round ? nameof(GameManager.NextRound) : nameof(GameManager.NewGame));
            var menu = Button(rect, "Menu", "Menu");
            Listen(menu.onClick, rect.gameObject, nameof(GameObject.SetActive), false);
            Listen(menu.onClick, game, nameof(GameManager.GoToMainMenu));
            return popup;
        }
    }
}
