/*
 * Drives whole rounds of dominoes through the loaded Gameplay scene as a user would, by text
 * commands to a shared Commands runner. Each test starts a game through the popup, then Arrange
 * overwrites the dealt hands and the deck so that the AI's replies, draws, skips and scores follow
 * from known tiles. The assertions then read the board, the hands, the end status, the points and
 * the logged events. The constructor restores a fresh process state and loads the scene before any
 * step, and every test assumes the human is to open after Start.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Ellavik.Interaction.PlayerPrefStorageSys.DefaultsManagement;
using Dominoes.Gameplay;
using DominoesHost;
using DominoesHost.Scenes;
using Gameplay;
using SELNOMEX.AdsMoPubMediation.API;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Dominoes.Tests
{
    /// <summary>
    /// The game loop as the Gameplay scene joins it: the popup starts a game, the test sets the
    /// dealt hands and the deck to known tiles while the human is to open, then taps as a user.
    /// </summary>
    public class GameLoopTests : IDisposable
    {
        /// <summary>
        /// The runner's text output is discarded; only the game state it reaches is checked.
        /// </summary>
        private readonly Commands commands = new Commands(TextWriter.Null);
        /// <summary>
        /// Turn skips by either player in this test's games, counted by CountSkip.
        /// </summary>
        private int skips;

        public GameLoopTests()
        {
            // The static state of the game and its libraries goes back to its first values before
            // anything else runs, so no test sees another's leftovers.
            NewProcess.Start();
            Engine.ResourcesPath = Program.ResourcesFolder();
            // True starts the screen in portrait, which the rotate test turns away from.
            Program.SetScreen(true);
            Program.RegisterScenes();
            Build.Asset<DefaultsStorage>(Assets.DefaultsStorage);
            HAdsMoPubMediation.Init();   // the ads SDK is up before Gameplay loads, as after the splash
            Engine.Frame();
            Engine.LoadScene(GameplayScene.Name);
            // Settle lets the loaded scene run its start-up before the first command clicks
            // anything.
            commands.Settle(1f);
            // Hooked after the load so that only this test's skips are counted.
            GameEventExposer.OnAnyPlayerTurnSkip += CountSkip;
        }

        public void Dispose()
        {
            // The event is static, so without unhooking, this instance's counter would keep
            // hearing skips from later games.
            GameEventExposer.OnAnyPlayerTurnSkip -= CountSkip;
            Engine.Reset();
        }

        /// <summary>
        /// Read through the singleton on each use, so a reloaded scene's manager is the one seen.
        /// </summary>
        private static GameManager Game => GameManager.Instance;

        /// <summary>
        /// Looked up on each access, so it follows a reloaded scene too.
        /// </summary>
        private static Deck Deck => Live.Find<Deck>().First();

        private void CountSkip(Player player) => skips++;

        private void Run(params string[] lines)
        {
            foreach (var line in lines)
                commands.Run(line);
        }

        /// <summary>Starts a game from the popup with the toggles named.</summary>
        private void Start(string mode, string points = "Points50")
        {
            // Clicks in the popup's order: open it, pick the mode and the points target, choose
            // medium difficulty, then start.
            Run("click play", "click " + mode, "click " + points, "click medium", "click start");
        }

        /// <summary>
        /// Pairs consecutive numbers into tiles, e.g. Tiles(6, 4, 1, 1) gives 6|4 and 1|1; an odd
        /// trailing number is dropped by the integer halving.
        /// </summary>
        private static Vector2Int[] Tiles(params int[] pips) =>
            Enumerable.Range(0, pips.Length / 2).Select(i => new Vector2Int(pips[2 * i], pips[2 * i + 1])).ToArray();

        /// <summary>Replaces the dealt hands and the deck while the human is to open.</summary>
        private static void Arrange(int[] human, int[] ai, params int[] deck)
        {
            Game.HumanPlayer.tiles.Clear();
            Game.HumanPlayer.tiles.AddRange(Tiles(human));
            // Init rebuilds the on-screen hand from the list just filled, so it must come after
            // the AddRange.
            Game.hand.Init(Game.HumanPlayer.tiles);
            Game.hand.SetTilesActive();
            Game.AiPlayer.tiles.Clear();
            Game.AiPlayer.tiles.AddRange(Tiles(ai));
            Deck.Tiles.Clear();
            Deck.Tiles.AddRange(Tiles(deck));
        }

        /// <summary>
        /// Board tiles in the board's own order, each written as "a|b", e.g. "6|4 4|2".
        /// </summary>
        private static string Board => string.Join(" ", Game.board.TilesOnBoard.Select(t => $"{t.ValueVector.x}|{t.ValueVector.y}"));

        /// <summary>The game screen's panel of player n (0 = the human).</summary>
        private static Dominoes.UI.PlayerInfo Panel(int n) =>
            ((List<Dominoes.UI.PlayerInfo>)Build.Get(Live.Find<Dominoes.UI.GameScreen>().First(), "playerInfos"))[n];

        [Fact]
        public void DealGivesSevenTilesEachAndTheAllFivesOpenerADouble()
        {
            Start("allfives");

            Assert.Equal(7, Game.HumanPlayer.tiles.Count);
            Assert.Equal(7, Game.AiPlayer.tiles.Count);
            Assert.Equal(14, Deck.Tiles.Count);
            // Together the hands and the deck hold 28 distinct tiles, a full double-six set with
            // no tile dealt twice.
            Assert.Equal(28, Game.HumanPlayer.tiles.Concat(Game.AiPlayer.tiles).Concat(Deck.Tiles).Distinct().Count());
            Assert.Equal(7, Game.hand.Tiles.Count);
            Assert.Contains(Game.hand.Tiles, t => t.IsDouble);
            // A hand tile is active exactly when it is a double, matching the double opener the
            // test name asks for.
            Assert.All(Game.hand.Tiles, t => Assert.Equal(t.IsDouble, t.Interactable.IsActive));
            Assert.Equal(GameEventExposer.GameStateEnum.InPlay, GameEventExposer.GameState);
        }

        [Fact]
        public void HumanTurnLaysTheTappedTileThenTheAiAnswers()
        {
            Start("draw");
            // Tapping the first tile lays 6|4, and the AI answers on the 4 end with 4|2, keeping
            // 5|5.
            Arrange(new[] { 6, 4, 1, 1 }, new[] { 4, 2, 5, 5 }, 3, 3);

            Run("tap 1");

            Assert.Equal("6|4 4|2", Board);
            Assert.Equal(new[] { new Vector2Int(1, 1) }, Game.HumanPlayer.tiles);
            Assert.Equal(new[] { new Vector2Int(5, 5) }, Game.AiPlayer.tiles);
        }

        [Fact]
        public void TheAiWeighsATileAfterWhichTheHumanCannotAnswer()
        {
            Start("draw");
            // Both AI tiles fit the 4 end; after 4|1 the ends would be 6 and 1, and the human's
            // 1|1 could follow, while after 4|2 they are 6 and 2 and it cannot, so 4|2 is
            // expected.
            Arrange(new[] { 6, 4, 1, 1 }, new[] { 4, 2, 4, 1 }, 3, 3);

            Run("tap 1");

            Assert.Equal("6|4 4|2", Board);
        }

        [Fact]
        public void AiDrawsUntilATileFits()
        {
            Start("draw");
            // After 0|0 the AI's 5|5 fits neither end, so it draws 0|2, the deck's only tile, and
            // lays it.
            Arrange(new[] { 0, 0, 6, 6 }, new[] { 5, 5 }, 0, 2);

            Run("tap 1");

            Assert.Equal("0|0 0|2", Board);
            Assert.Empty(Deck.Tiles);
            Assert.Equal(new[] { new Vector2Int(5, 5) }, Game.AiPlayer.tiles);
        }

        [Fact]
        public void HumanDrawsFromTheDeckWhenStuck()
        {
            Start("draw");
            // The AI answers 0|1, leaving ends 0 and 1 that 6|6 cannot match; the deck command
            // draws 1|2, which fits the 1 end, and no skip is counted because a draw was possible.
            Arrange(new[] { 0, 0, 6, 6 }, new[] { 0, 1, 5, 5 }, 1, 2);

            Run("tap 1", "deck", "wait 1");

            Assert.Equal("hand: 1 [6|6]  2 [1|2]*", GameLines.Hand(Game.hand));
            Assert.Empty(Deck.Tiles);
            Assert.Equal(0, skips);
        }

        [Fact]
        public void APlayerWithNoFittingTileSkipsInBlock()
        {
            Start("block");
            // Block mode has no drawing, so the AI, with 5|5 and 6|6 against two 0 ends, skips
            // while the deck keeps its one tile, and the human's 0|3 stays playable.
            Arrange(new[] { 0, 0, 0, 3 }, new[] { 5, 5, 6, 6 }, 1, 2);

            Run("tap 1", "wait 3");

            Assert.Equal(1, skips);
            Assert.Equal("hand: 1 [0|3]*", GameLines.Hand(Game.hand));
            Assert.Single(Deck.Tiles);
        }

        [Fact]
        public void TwoSkipsEndABlockedRoundWonByTheLowerPips()
        {
            Start("block");
            // With no deck, the AI skips with 5|5 and then the human with 6|6, which blocks the
            // round; the AI holds 10 pips to the human's 12, so it wins and scores those 12.
            Arrange(new[] { 0, 0, 6, 6 }, new[] { 5, 5 });

            Run("tap 1", "wait 15");

            Assert.Equal(2, skips);
            Assert.Equal(GameEndStatusEnum.ROUND_LOST, GameEndStatus.EndStatus);
            Assert.Equal(12, Game.AiPlayer.RoundPoints);
            Assert.Equal(12, Game.AiPlayer.TotalPoints);
            var logged = ((Ellavik.Analytics.SELNOMEXAnalytics)Ellavik.Analytics.Analytics.Plugin).HBI.Events.Select(e => e["name"]).ToList();
            // Intersect keeps the logged order and drops duplicates, so this checks that both
            // skips came before the round-end events and that no Round Won was logged.
            Assert.Equal(new object[] { "AI Skip turn", "Player Skip turn", "Round Ended", "Round Lost" }, logged.Intersect(new object[] { "AI Skip turn", "Player Skip turn", "Round Ended", "Round Won", "Round Lost" }));
        }

        [Fact]
        public void ABlockedRoundWithEqualPipsGoesToTheLightestTile()
        {
            Start("block");
            // After 0|0 both sides hold 12 pips (6|6 against 5|5 plus 1|1); the AI's 1|1 is the
            // lightest tile, so the AI wins and scores 12.
            Arrange(new[] { 0, 0, 6, 6 }, new[] { 5, 5, 1, 1 });

            Run("tap 1", "wait 15");

            Assert.Equal(GameEndStatusEnum.ROUND_LOST, GameEndStatus.EndStatus);
            Assert.Equal(12, Game.AiPlayer.TotalPoints);
        }

        [Fact]
        public void EmptyingTheHandWinsTheLosersPipsRoundedToFiveInAllFives()
        {
            Start("allfives");
            // Laying 0|0 empties the human's hand; the AI still holds 6|6 and 5|4, 21 pips, which
            // rounds to 20.
            Arrange(new[] { 0, 0 }, new[] { 6, 6, 5, 4 });

            Run("tap 1", "wait 15");

            Assert.Equal(GameEndStatusEnum.ROUND_WON, GameEndStatus.EndStatus);
            Assert.Equal(20, Game.HumanPlayer.TotalPoints);
            Assert.True(Live.Find<Dominoes.UI.GameEndPopup>().Any());
        }

        [Fact]
        public void AGameplaySceneLoadedAgainPlaysItsRoundToTheEnd()
        {
            // The first scene is left with the deck open for the human to draw.
            Start("draw");
            Arrange(new[] { 0, 0, 6, 6 }, new[] { 0, 1, 5, 5 }, 1, 2);
            // No deck command follows, so the scene is reloaded while the human's turn is still
            // pending.
            Run("tap 1", "wait 1");
            Engine.LoadScene(GameplayScene.Name);
            commands.Settle(1f);

            // The game in the reloaded scene repeats the all-fives win above and must reach the
            // same 20 points.
            Start("allfives");
            Arrange(new[] { 0, 0 }, new[] { 6, 6, 5, 4 });
            Run("tap 1", "wait 15");

            Assert.Equal(GameEndStatusEnum.ROUND_WON, GameEndStatus.EndStatus);
            Assert.Equal(20, Game.HumanPlayer.TotalPoints);
        }

        [Fact]
        public void ReachingMaxPointsEndsTheGame()
        {
            Start("draw");
            // The AI's tiles sum to 12 + 11 + 10 + 10 + 9 = 52, past the default 50-point target,
            // so one won round ends the whole game.
            Arrange(new[] { 0, 0 }, new[] { 6, 6, 6, 5, 6, 4, 5, 5, 6, 3 });

            Run("tap 1", "wait 20");

            Assert.Equal(GameEndStatusEnum.GAME_WON, GameEndStatus.EndStatus);
            Assert.Equal(52, Game.HumanPlayer.TotalPoints);
            Assert.Equal(GameEventExposer.GameStateEnum.OutOfPlay, GameEventExposer.GameState);
            Assert.Equal((1, 1, 1), (Statistics.GetTotalGamesStarted(), Statistics.GetTotalGamesFinished(), Statistics.GetTotalGamesWon()));
        }

        [Fact]
        public void AllFivesScoresOpenEndsOnAMultipleOfFiveOnly()
        {
            Start("allfives");
            Arrange(new[] { 5, 5, 3, 3 }, new[] { 5, 1, 6, 6 });

            Run("tap 1", "wait 5");

            // 5|5 alone: 10; then 5|1 on one end: 5 + 1 + ... = not a multiple of five.
            Assert.Equal(10, Game.HumanPlayer.TotalPoints);
            Assert.Equal(0, Game.AiPlayer.TotalPoints);
        }

        [Fact]
        public void TheRoundWinnerOpensTheNextRoundOnTheGameScreenEvenAfterMenu()
        {
            Start("block");
            Arrange(new[] { 0, 0, 6, 6 }, new[] { 5, 5 });
            // The menu is opened before the blocked round plays out, so the round ends while the
            // main screen is up.
            Run("tap 1", "click menu", "wait 15");

            // Continue must bring back the game screen and let the AI, as winner of the blocked
            // round, open by itself.
            Run("click continue");

            // The human has tapped nothing, yet the board holds the AI's opening tile.
            Assert.NotEmpty(Game.board.TilesOnBoard);
            Assert.Equal(7, Game.HumanPlayer.tiles.Count);
            Assert.True(Live.Find<Dominoes.UI.GameScreen>().Any());
            Assert.False(Live.Find<Dominoes.UI.MainScreen>().Any());
        }

        [Fact]
        public void RotatingInTheAisTurnPointsTheHumansTilesToItsOwnPanel()
        {
            Start("block");
            Arrange(new[] { 0, 0, 0, 3 }, new[] { 5, 5, 6, 6 });
            Run("tap 1");
            // Index 1 is the AI, so the rotation happens while the AI is to move.
            Assert.Equal(1, Game.CurrentTurnPlayerIndex);

            Run("rotate");

            var panel = Panel(0);
            Assert.Same(Build.Get(panel, "tileStartPositionLandscape"), Game.HumanPlayer.TileStartPosition);
        }

        [Fact]
        public void TheNextRoundShowsOnlyTheOpponentsNewTilesInLandscape()
        {
            Start("draw");
            Arrange(new[] { 0, 0 }, new[] { 6, 6, 5, 4 });
            // The human wins, and continue deals the next round; the AI panel's landscape parent
            // must hold exactly the new tiles, with none left over from the round before.
            Run("tap 1", "wait 15", "click continue");

            var panel = Panel(1);
            Assert.Equal(Game.AiPlayer.tiles.Count, ((Transform)Build.Get(panel, "tilesParentLandscape")).childCount);
        }

        [Fact]
        public void BannerShowsUnderTheGameGivesWayToTheRoundEndAndTheSecondContinueShowsAnInterstitial()
        {
            var shown = new List<string>();
            MoPubManager.OnInterstitialShownEvent += shown.Add;
            // Each local function reads the banner state or the screen's lower offset afresh at
            // every call.
            bool Banner() => MoPubAndroid.IsBannerShown("dominoes-banner-unit");
            float Area() => ((RectTransform)Live.Find<Dominoes.UI.GameScreen>().First().transform).offsetMin.y;
            Assert.True(Banner());
            Start("allfives");
            Assert.Equal(130f, Area(), 3);          // the game area sits above the 50 dp banner (420 dpi)

            Arrange(new[] { 0, 0 }, new[] { 6, 6, 5, 4 });
            // The human wins at once, and the long wait lets the round-end popup come up.
            Run("tap 1", "wait 60");
            Assert.False(Banner());                 // the round-end popup blocks it
            Assert.Equal(0f, Area());
            Run("click continue");
            Assert.True(Banner());
            Assert.Empty(shown);                    // past the delays, but RoundAdConfig skips the first request

            // The same won round is replayed, and this second continue is the one expected to show
            // an interstitial.
            Arrange(new[] { 0, 0 }, new[] { 6, 6, 5, 4 });
            Run("tap 1", "wait 15", "click continue");
            Assert.Equal(new[] { "dominoes-interstitial-unit" }, shown);
        }
    }
}
