using System;
using System.Collections.Generic;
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
        /// Called by a tile once its put animation has finished.
        /// </summary>
        public void TileIsSet()
        {
        }

        private void Awake()
        {
            Instance = this;
        }
    }
}
