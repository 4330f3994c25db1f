using UnityEngine;

namespace Dominoes.Gameplay
{
    /// <summary>
    /// Measures how long the current game has been running: reset when a game starts, counting
    /// only while a round is in play.
    /// </summary>
    public class Timer : MonoBehaviour
    {
        public static Timer Instance { get; private set; }

        /// <summary>
        /// Seconds of the current game.
        /// </summary>
        public float CurrentGameDuration { get; private set; }

        private void Awake()
        {
            Instance = this;
            GameEventExposer.OnGameStarted += ResetTimer;
        }

        private void OnDestroy()
        {
            GameEventExposer.OnGameStarted -= ResetTimer;
        }

        private void ResetTimer()
        {
            CurrentGameDuration = 0f;
        }

        private void Update()
        {
            if (GameEventExposer.GameState == GameEventExposer.GameStateEnum.InPlay)
                CurrentGameDuration += Time.deltaTime;
        }
    }
}
