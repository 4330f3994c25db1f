/*
 * Checks the game's UI pieces in two ways. Some tests load the Gameplay scene through StartHost
 * and click through its screens. Others build one component on a bare GameObject and drive it with
 * pointer events, engine waits or game events. Each test restores a fresh process state in the
 * constructor and resets the engine on Dispose, so it builds only what it needs.
 */
using System;
using System.IO;
using System.Linq;
using Dominoes.Gameplay;
using Dominoes.UI;
using Dominoes.UI.Utils;
using DominoesHost;
using FennoVo.InGameNotificationSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Dominoes.Tests
{
    public class GameUiTests : IDisposable
    {
        public GameUiTests()
        {
            NewProcess.Start();
        }

        public void Dispose() => Engine.Reset();

        /// <summary>The Gameplay scene as the splash loads it (the splash itself is not under test here).</summary>
        private static Commands StartHost()
        {
            // Resources, the portrait screen, the scene registry and the defaults asset are set up
            // before the load; unlike the game-loop tests, this host neither initialises ads nor
            // runs a frame first.
            Engine.ResourcesPath = Program.ResourcesFolder();
            Program.SetScreen(true);
            Program.RegisterScenes();
            DominoesHost.Scenes.Build.Asset<Ellavik.Interaction.PlayerPrefStorageSys.DefaultsManagement.DefaultsStorage>(DominoesHost.Scenes.Assets.DefaultsStorage);
            Engine.LoadScene(DominoesHost.Scenes.GameplayScene.Name);
            var commands = new Commands(TextWriter.Null);
            commands.Settle(1f);
            return commands;
        }

        /// <summary>
        /// True when any live component of type T exists, which tells which screen is up.
        /// </summary>
        private static bool Shown<T>() where T : Component => Live.Find<T>().Any();

        [Fact]
        public void ScreensSwitchAndADraggedTileDroppedOnTheHandReturnsToItsSlot()
        {
            var host = StartHost();
            host.Run("click play");
            host.Run("click draw");
            // Choosing a mode alone leaves the main screen up; only start switches to the game
            // screen.
            Assert.True(Shown<MainScreen>());
            Assert.False(Shown<GameScreen>());

            host.Run("click start");
            Assert.True(Shown<GameScreen>());
            Assert.False(Shown<MainScreen>());
            var hand = GameManager.Instance.hand;
            var before = hand.Tiles.ToList();
            Assert.Equal(7, before.Count);

            // Tile 3 is dragged and dropped on the hand, and the hand's tile order must stay
            // unchanged.
            host.Run("drag 3 hand");
            Assert.Equal(before, hand.Tiles);
            // The tile at index 2 is still third among its siblings, under a parent other than the
            // hand itself, so it is back in its slot.
            Assert.Equal(2, before[2].transform.GetSiblingIndex());
            Assert.NotSame(hand.transform, before[2].transform.parent);
            Assert.All(hand.Tiles, t => Assert.True(t.Interactable.IsActive));

            host.Run("click menu");
            Assert.True(Shown<MainScreen>());
            Assert.False(Shown<GameScreen>());
            host.Run("click resume");
            Assert.True(Shown<GameScreen>());
        }

        [Fact]
        public void ASecondRevealBeforeResetSumsEachOpponentTileOnce()
        {
            var host = StartHost();
            host.Run("click play");
            host.Run("click draw");
            host.Run("click start");
            GameManager.Instance.AiPlayer.tiles.Clear();
            // The AI's hand is set to 6|6 and 5|4, 21 pips, before the reveals.
            GameManager.Instance.AiPlayer.tiles.AddRange(new[] { new Vector2Int(6, 6), new Vector2Int(5, 4) });
            var revealer = Live.Find<GameScreen>().First().AiTileRevealer;
            var score = (Text)DominoesHost.Scenes.Build.Get(Live.Find<FlyingPointsManager>().First(), "roundScoreText");
            revealer.TestTileRevealer();
            host.Run("wait 3");
            // A second reveal before any reset must not add the same tiles twice.
            revealer.TestTileRevealer();
            host.Run("wait 3");

            revealer.TestPointsSumUpAnim();
            // The score is sampled every 0.1 s for 10 s and the highest value is kept, since the
            // text counts up during the animation; 21 means each tile was summed once, where a
            // double count would reach 42.
            int most = 0;
            for (int i = 0; i < 100; i++)
            {
                Engine.Wait(0.1f);
                most = Math.Max(most, int.Parse(score.text));
            }
            Assert.Equal(21, most);
        }

        [Fact]
        public void TheRoundingNoticeShowsItsOwnText()
        {
            var host = StartHost();
            host.Run("click play");
            host.Run("click start");
            Live.Find<InGameNotifications>().First().NotifyRoundingMultipleToFive();
            Engine.Wait(1f);
            Assert.Contains(Live.Find<Text>(), t => t.text == "Points rounded to the nearest 5");
        }

        [Fact]
        public void APopUpWithNoAnchorSlidesBackToWhereItStarted()
        {
            Engine.ResourcesPath = Program.ResourcesFolder();
            var go = new GameObject("Popup", typeof(RectTransform));
            // The object stays inactive until its fields are set, so the displayer is enabled with
            // its canvas group, configs and 100-unit upward move already in place.
            go.SetActive(false);
            var displayer = go.AddComponent<PopUpNotificationDisplayer>();
            displayer.canvasGroup = go.AddComponent<CanvasGroup>();
            displayer.displayerConfigs = Resources.Load<NotificationConfigs>("NotificationConfigs");
            DominoesHost.Scenes.Build.Set(displayer, "moveVector", new Vector2(0, 100));
            go.SetActive(true);
            // Two show-and-hide cycles, each given a second, must bring it back to its starting
            // height of 0 rather than drift by the move each time.
            for (int i = 0; i < 2; i++)
            {
                displayer.Show();
                Engine.Wait(1f);
                displayer.Hide();
                Engine.Wait(1f);
            }
            Assert.Equal(0f, go.transform.position.y, 3);
        }

        [Fact]
        public void TapClicksOnlyDragMovesAndDeselectsNothingWhileInactive()
        {
            new GameObject("Mechanics").AddComponent<Mechanics>();
            var interactable = new GameObject("Tile", typeof(RectTransform)).AddComponent<Interactable>();
            string log = "";
            interactable.onSelect += _ => log += "select ";
            interactable.onStartDrag += _ => log += "start ";
            interactable.onDrag += _ => log += "drag ";
            interactable.onDragEnd += _ => log += "end ";
            interactable.onDeselect += _ => log += "deselect ";
            interactable.onClicked += _ => log += "click ";
            var go = interactable.gameObject;
            var data = new PointerEventData(null);

            ExecuteEvents.Execute(go, data, ExecuteEvents.pointerDownHandler);
            // While the tile is inactive, a press raises nothing.
            Assert.Equal("", log);

            interactable.IsActive = true;
            ExecuteEvents.Execute(go, data, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.Execute(go, data, ExecuteEvents.pointerClickHandler);
            // Once active, a press and a click without movement raise select and then click.
            Assert.Equal("select click ", log);

            log = "";
            ExecuteEvents.Execute(go, data, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.Execute(go, data, ExecuteEvents.beginDragHandler);
            // The pointer is moved before the drag event, and the tile must follow it to that
            // position.
            Input.mousePosition = new Vector3(300, 400, 0);
            ExecuteEvents.Execute(go, data, ExecuteEvents.dragHandler);
            Assert.True(interactable.IsDragged);
            Assert.Equal(new Vector3(300, 400, 0), go.transform.position);
            ExecuteEvents.Execute(go, data, ExecuteEvents.endDragHandler);
            // A click after a drag raises deselect instead of click, and the drag flag is cleared.
            ExecuteEvents.Execute(go, data, ExecuteEvents.pointerClickHandler);
            Assert.False(interactable.IsDragged);
            Assert.Equal("select start drag end deselect ", log);
        }

        [Fact]
        public void OrientationEventsOnlyOnRealChanges()
        {
            var canvas = new GameObject("Canvas");
            var orientation = canvas.AddComponent<Dominoes.OrientationManager>();
            canvas.AddComponent<ScreenManager>();
            string log = "";
            orientation.onOrientationChange += portrait => log += portrait ? "P" : "L";
            // One frame lets the components start; asking for an orientation change with the
            // screen unchanged must raise nothing.
            Engine.Frame();
            ScreenManager.ChangeOrientation();
            Assert.Equal("", log);

            // False makes the screen landscape, and each short wait lets the manager see the
            // change, giving exactly one L and then one P.
            Program.SetScreen(false);
            Engine.Wait(0.1f);
            ScreenManager.ChangeOrientation();
            Assert.False(orientation.IsPortrait);
            Program.SetScreen(true);
            Engine.Wait(0.1f);
            Assert.Equal("LP", log);
        }

        [Fact]
        public void TimerCountsPlayAndResetsOnGameStart()
        {
            var timer = new GameObject("Timer").AddComponent<Timer>();
            GameEventExposer.InvokeGameStarted();
            Engine.Wait(1f);
            // The range allows for frame timing around the one waited second.
            Assert.InRange(timer.CurrentGameDuration, 0.9f, 1.1f);

            GameEventExposer.InvokeGameStarted();
            // A new game start sets the duration back to zero at once.
            Assert.Equal(0f, timer.CurrentGameDuration);
            GameEventExposer.InvokeGameEnded();
            Engine.Wait(1f);
            // After the game ends, the timer stops counting, so the duration stays zero through
            // the wait.
            Assert.Equal(0f, timer.CurrentGameDuration);
        }
    }
}
