/*
 * Counts game starts, wins and ends in Statistics. Start subscribes to three static
 * GameEventExposer events, and OnDestroy removes the same handlers so a destroyed component leaves
 * nothing attached to them.
 */
using UnityEngine;

namespace Dominoes
{
    public class Analytics : MonoBehaviour
    {
        void Start()
        {
            GameEventExposer.OnGameStarted += OnGameStarted;
            GameEventExposer.OnGameWon += OnGameWon;
            GameEventExposer.OnGameEnded += OnGameEnded;
        }
        void OnGameStarted()
        {
            Statistics.CountStartGame();
        }
        void OnGameEnded()
        {
            Statistics.CountGameFinish();
        }
        void OnGameWon()
        {
            Statistics.CountGameWin();
        }

        void OnDestroy()
        {
            GameEventExposer.OnGameStarted -= OnGameStarted;
            GameEventExposer.OnGameWon -= OnGameWon;
            GameEventExposer.OnGameEnded -= OnGameEnded;
        }
    }
}
