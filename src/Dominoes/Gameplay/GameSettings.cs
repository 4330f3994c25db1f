/*
 * Immutable bundle of the chosen game mode, point target, player count and AI difficulty, set once
 * through the constructor.
 */
using System;
using Gameplay;
using UnityEngine;

namespace Dominoes.Gameplay
{
    /// <summary>
    /// The get-only properties can be assigned only in the constructor.
    /// </summary>
    [Serializable]
    public class GameSettings
    {
        public GameSettings(GameManager.GameMode gameMode, int maxPoints, int players,
            AIPlayer.AIPlayerDifficulty difficulty)
        {
            GameMode = gameMode;
            MaxPoints = maxPoints;
            Players = players;
            Difficulty = difficulty;
        }

        public GameManager.GameMode GameMode { get; }
        public int              MaxPoints { get;  }
        public int              Players { get; }
        public AIPlayer.AIPlayerDifficulty Difficulty { get; }
        }
    }
