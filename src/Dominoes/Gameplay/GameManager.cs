using System;
using System.Collections;
using System.Collections.Generic;
using Dominoes.UI;
using Gameplay;
using UnityEngine;

namespace Dominoes.Gameplay
{
    /// <summary>
    /// Runs a match: the players, the turn order, the board and the hand, and the settings of the
    /// current game.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// GameScreen's mode texts are indexed by these values, so AllFive, Draw and Block keep
        /// their order. Classic is the older name of All Fives.
        /// </summary>
        public enum GameMode
        {
            AllFive,
            Draw,
            Block,
            Classic = AllFive
        }

        /// <summary>
        /// Tiles each player is dealt at the start of a round.
        /// </summary>
        private const int HandSize = 7;

        public static GameManager Instance { get; private set; }

        public Board.Board board;

        public Hand hand;

        /// <summary>
        /// Raised by a player after it drew a tile from the deck.
        /// </summary>
        public Action<Player> onAnyPlayerDrewTile;

        /// <summary>
        /// Null until a game starts.
        /// </summary>
        public GameSettings GameSettings { get; private set; }

        public List<Player> Players { get; } = new List<Player>();

        public Player HumanPlayer { get; private set; }

        public AIPlayer AiPlayer { get; private set; }

        public int CurrentTurnPlayerIndex { get; private set; }

        public bool IsModeAllFives => GameSettings != null && GameSettings.GameMode == GameMode.AllFive;

        /// <summary>
        /// The popup whose Start button calls StartGame; its toggles give the settings.
        /// </summary>
        [SerializeField] private CreateGamePopup createGamePopup;

        /// <summary>
        /// The game screen: player infos, mode texts, points shower and the AI's TileRevealer.
        /// </summary>
        [SerializeField] private GameScreen gameScreen;

        /// <summary>
        /// The draw pile the rounds are dealt from.
        /// </summary>
        [SerializeField] private Deck deck;

        /// <summary>
        /// The visible pile: opened for the human's draws, reset each round.
        /// </summary>
        [SerializeField] private DeckManager deckManager;

        /// <summary>
        /// Turns hand taps and drops into board moves; initialised once.
        /// </summary>
        [SerializeField] private Mechanics mechanics;

        /// <summary>
        /// Skip, game-locked and round-end notices; reset each round.
        /// </summary>
        [SerializeField] private InGameNotifications inGameNotifications;

        /// <summary>
        /// The round-end points animation; reset each round.
        /// </summary>
        [SerializeField] private FlyingPointsManager flyingPointsManager;

        /// <summary>
        /// Index of the player who opens the next round: the human first, then each round's winner.
        /// </summary>
        private int openerIndex;

        private bool tileIsSet;

        /// <summary>
        /// Called by a tile once its put animation has finished.
        /// </summary>
        public void TileIsSet()
        {
            tileIsSet = true;
        }

        /// <summary>
        /// The create-game popup's Start button: a new game with the popup's settings.
        /// </summary>
        public void StartGame()
        {
            createGamePopup.gameObject.SetActive(false);
            BeginGame(createGamePopup.GameSettings);
        }

        /// <summary>
        /// The game-end popups' new game button: a new game with the settings of the last one.
        /// </summary>
        public void NewGame()
        {
            BeginGame(GameSettings);
        }

        /// <summary>
        /// The round popups' continue button: deals and plays the next round.
        /// </summary>
        public void NextRound()
        {
            StopAllCoroutines();
            StartCoroutine(PlayRound());
        }

        /// <summary>
        /// The popups' and game screen's menu button; a game in play stays as it is.
        /// </summary>
        public void GoToMainMenu()
        {
            GameEventExposer.InvokeGoToMainMenu();
        }

        private void BeginGame(GameSettings settings)
        {
            StopAllCoroutines();
            GameSettings = settings;

            if (AiPlayer != null)
                onAnyPlayerDrewTile -= AiPlayer.AnyPlayerDrewTile;
            HumanPlayer = new Player();
            AiPlayer = new AIPlayer(board, deck, settings.Difficulty);
            onAnyPlayerDrewTile += AiPlayer.AnyPlayerDrewTile;
            Players.Clear();
            Players.Add(HumanPlayer);
            Players.Add(AiPlayer);
            openerIndex = 0;

            gameScreen.Init(Players);
            gameScreen.SetGameModeTexts(settings);
            GameEventExposer.InvokeGameStarted();
            StartCoroutine(PlayRound());
        }

        #region Round

        private IEnumerator PlayRound()
        {
            ResetTable();
            Deal();
            GameEventExposer.InvokeRoundStarted();

            CurrentTurnPlayerIndex = openerIndex;
            var skipsInRow = 0;
            Player winner;
            while (true)
            {
                var player = Players[CurrentTurnPlayerIndex];
                if (!CanPlay(player) && GameSettings.GameMode != GameMode.Block)
                    yield return DrawUntilPlayable(player);

                if (CanPlay(player))
                {
                    skipsInRow = 0;
                    yield return PlayTile(player);
                    if (IsModeAllFives)
                        yield return ScoreOpenEnds(player);
                    if (player.tiles.Count == 0)
                    {
                        winner = DetermineWinner.ByFinishingFirst(Players);
                        break;
                    }
                }
                else
                {
                    yield return Skip(player);
                    // Both players skipped in a row: nobody can play.
                    if (++skipsInRow == Players.Count)
                    {
                        yield return inGameNotifications.NotifyGameLocked();
                        winner = DetermineWinner.ArePlayersPointsEqual(Players)
                            ? DetermineWinner.ByLightestTileInHand(Players)
                            : DetermineWinner.ByMinimumSumOfTilesValue(Players);
                        break;
                    }
                }
                CurrentTurnPlayerIndex = (CurrentTurnPlayerIndex + 1) % Players.Count;
            }

            yield return EndRound(winner);
        }

        /// <summary>
        /// Clears what the last round left: points animations, revealed tiles, notices, the hand and
        /// the players' tiles and round points (the board clears itself on InvokeRoundStarted).
        /// </summary>
        private void ResetTable()
        {
            inGameNotifications.Reset();
            flyingPointsManager.Reset();
            gameScreen.AiTileRevealer.Reset();
            hand.ResetHand();
            foreach (var player in Players)
            {
                player.tiles.Clear();
                player.ResetRoundScore();
            }
        }

        /// <summary>
        /// Seven tiles each from a fresh deck; in All Fives the opener gets one double, as it must
        /// open with a double.
        /// </summary>
        private void Deal()
        {
            deck.Init();
            for (int i = 0; i < Players.Count; i++)
            {
                var dealt = new List<Vector2Int>();
                if (i == openerIndex && IsModeAllFives)
                    dealt.Add(deck.DrawDouble());
                while (dealt.Count < HandSize)
                    dealt.Add(deck.Draw());

                if (Players[i] == HumanPlayer)
                    HumanPlayer.tiles.AddRange(dealt);
                else
                    dealt.ForEach(Players[i].AddTile);
            }
            hand.Init(HumanPlayer.tiles);
            deckManager.ResetDeck();
            deckManager.SyncWithActualDeck();
        }

        /// <summary>
        /// Any tile opens an empty board (a double in All Fives); later a tile must match an open
        /// end.
        /// </summary>
        private bool CanPlay(Player player)
        {
            if (board.TilesOnBoard.Count == 0)
                return player.tiles.Exists(t => !IsModeAllFives || t.x == t.y);
            var sides = board.GetAvailableSideValues();
            return player.tiles.Exists(t => sides.Contains(t.x) || sides.Contains(t.y));
        }

        #endregion

        #region Turn

        /// <summary>
        /// The human taps deck tiles (the AI just draws) until a tile fits or the deck is empty.
        /// </summary>
        private IEnumerator DrawUntilPlayable(Player player)
        {
            var isHuman = player == HumanPlayer;
            if (isHuman)
            {
                deckManager.OpenDeck();
                yield return new WaitUntil(() => deckManager.IsOpened);
            }

            while (!CanPlay(player) && !deck.IsEmpty)
            {
                if (isHuman)
                    yield return player.WaitForInput();
                var tile = deck.Draw();
                player.AddTile(tile);
                if (isHuman)
                    hand.AddTile(tile);
                yield return player.DrawTileAnimation();
            }

            if (isHuman)
                deckManager.CloseDeck();
        }

        /// <summary>
        /// Lets the human pick a tile, or has the AI lay one, and waits until it is set on the board.
        /// </summary>
        private IEnumerator PlayTile(Player player)
        {
            tileIsSet = false;
            if (player == HumanPlayer)
            {
                if (board.TilesOnBoard.Count == 0 && IsModeAllFives)
                    hand.SetDoublesActive();
                else
                    hand.SetTilesActive();
            }
            else
            {
                AiPlayer.AIPlayerTurn(HumanPlayer.tiles);
            }
            yield return new WaitUntil(() => tileIsSet);
        }

        private IEnumerator Skip(Player player)
        {
            GameEventExposer.InvokeOnAnyPlayerTurnSkip(player);
            if (player == HumanPlayer)
                yield return inGameNotifications.NotifyPlayerSkip();
            else
                yield return inGameNotifications.NotifyAiSkip();
        }

        /// <summary>
        /// All Fives: open ends adding up to a positive multiple of 5 score that sum at once.
        /// </summary>
        private IEnumerator ScoreOpenEnds(Player player)
        {
            var sum = Board.Board.Score(board.GetAllFivesSum());
            if (sum == 0)
                yield break;

            player.AddPoints(sum);
            board.HighlightAllFivesTiles();
            var shown = false;
            gameScreen.ShowPointsSum(sum, player, () =>
            {
                player.UpdateTotalScore();
                shown = true;
            });
            yield return new WaitUntil(() => shown);
        }

        #endregion

        #region Round End

        /// <summary>
        /// Reveals the AI's tiles, flies the loser's pips to the winner (rounded to 5 in All Fives),
        /// then reports a won / lost round, or the game's end once a total reaches MaxPoints.
        /// </summary>
        private IEnumerator EndRound(Player winner)
        {
            GameEventExposer.InvokeRoundEnded();
            yield return inGameNotifications.NotifyRoundEnd();
            yield return gameScreen.AiTileRevealer.RevealTiles();

            var loser = Players.Find(p => p != winner);
            var points = loser.SumOfTilesValue;
            if (IsModeAllFives)
                points = (int)Math.Round(points / 5f) * 5;
            if (loser == HumanPlayer)
                yield return hand.SumUpPointsAnim();
            else
                yield return gameScreen.AiTileRevealer.SumUpPointsAnim();

            winner.AddPoints(points);
            winner.UpdateTotalScore();
            openerIndex = Players.IndexOf(winner);

            var gameEnd = Players.Exists(p => p.TotalPoints >= GameSettings.MaxPoints);
            var leader = gameEnd ? DetermineWinner.ByTotalScore(Players) : winner;
            GameEndStatus.Update(leader == HumanPlayer, gameEnd);
            if (gameEnd)
                GameEventExposer.InvokeGameEnded();
        }

        #endregion

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            mechanics.Init();
        }
    }
}
