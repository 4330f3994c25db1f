using Gameplay;
using UnityEngine;
using UnityEngine.UI;
using Dominoes.Gameplay;
using Dominoes.Utils;

namespace Dominoes.UI
{
    /// <summary>
    /// The popup component used to create a new game.
    /// </summary>
    public class CreateGamePopup : MonoBehaviour
    {
        /// <summary>
        /// Exposes the game settings for further operation.
        /// </summary>
        public GameSettings GameSettings => new GameSettings(GameMode, MaxPoints, 2, Difficulty);
        /// <summary>
        /// Used to find the approiate GameMode according to the toggles.
        /// </summary>
        public GameManager.GameMode GameMode
        {
            get
            {
                // If no toggle is on, FindIndex returns -1 and the mode falls back to AllFive.
                switch (gameModeToggles.FindIndex(t => t.isOn))
                {
                    case 0: return GameManager.GameMode.Draw;
                    case 1: return GameManager.GameMode.Block;
                    default: return GameManager.GameMode.AllFive;
                }
            }
        }
        /// <summary>
        /// Used to find the approiate Max Points according to the toggles.
        /// </summary>
        public int MaxPoints
        {
            get
            {
                // Index 0 and no selected toggle (-1) both give 50 points.
                switch (maxPointsToggles.FindIndex(t => t.isOn))
                {
                    case 1: return 100;
                    case 2: return 200;
                    default: return 50;
                }
            }
        }
        /// <summary>
        /// Used to find the approiate Difficulty according to the toggles.
        /// </summary>
        public AIPlayer.AIPlayerDifficulty Difficulty
        {
            get
            {
                // Index 1 and no selected toggle (-1) both give Medium.
                switch (difficultyToggles.FindIndex(t => t.isOn))
                {
                    case 0: return AIPlayer.AIPlayerDifficulty.Easy;
                    case 2: return AIPlayer.AIPlayerDifficulty.Hard;
                    default: return AIPlayer.AIPlayerDifficulty.Medium;
                }
            }
        }

        /// <summary>
        /// Toggles array to be linked through the Toggle Expoer of the Editor.
        /// </summary>
        [SerializeField]
        Toggle[] gameModeToggles = default;
        /// <summary>
        /// Toggles array to be linked through the Toggle Exposer of the Editor.
        /// </summary>
        [SerializeField]
        Toggle[] maxPointsToggles = default;
        /// <summary>
        /// Toggles array to be linked through the Toggle Exposer of the Editor.
        /// </summary>
        [SerializeField]
        Toggle[] difficultyToggles = default;
    }
}
