using UnityEngine;

namespace Dominoes.Gameplay
{
    /// <summary>
    /// Measures how long the current game has been running.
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
        }
    }
}
