using UnityEngine;
using UnityEngine.UI;
using Ellavik.i18n;
using System.Collections.Generic;
using Dominoes.Gameplay;

namespace Dominoes.UI
{
    /// <summary>
    /// The engine of managing the game end popups.
    /// Decisive factor is the game end status.
    /// </summary>
    public class GameEndPopupsManager : MonoBehaviour
    {
        /// <summary>
        /// Subscribe to the appropriate event then update the screen.
        /// </summary>
        private void Start()
        {
            // Subscribed in Start, so events raised before this object starts are missed.
            GameEventExposer.OnGameWon += UpdateScreen;
            GameEventExposer.OnGameLost += UpdateScreen;
            GameEventExposer.OnRoundWon += UpdateScreen;
            GameEventExposer.OnRoundLost += UpdateScreen;
        }
        /// <summary>
        /// Used to update the game end screen with the most recent data.
        /// </summary>
        private void UpdateScreen()
        {
            // All four popups are filled with the same data; only the one matching the end status
            // stays active.
            List<global::Gameplay.Player> players = GameManager.Instance.Players;
            gameWin.Init(players);
            gameLose.Init(players);
            roundWin.Init(players);
            roundLose.Init(players);
            // Any status other than the four listed hides all popups.
            gameWin.gameObject.SetActive(GameEndStatus.EndStatus == GameEndStatusEnum.GAME_WON);
            gameLose.gameObject.SetActive(GameEndStatus.EndStatus == GameEndStatusEnum.GAME_LOST);
            roundWin.gameObject.SetActive(GameEndStatus.EndStatus == GameEndStatusEnum.ROUND_WON);
            roundLose.gameObject.SetActive(GameEndStatus.EndStatus == GameEndStatusEnum.ROUND_LOST);
        }
        private void OnDestroy()
        {
            // The events are static, so handlers must be removed to avoid calls on a destroyed
            // popup manager.
            GameEventExposer.OnGameWon -= UpdateScreen;
            GameEventExposer.OnGameLost -= UpdateScreen;
            GameEventExposer.OnRoundWon -= UpdateScreen;
            GameEventExposer.OnRoundLost -= UpdateScreen;
        }

        //Cache references of the 4 popups
        [SerializeField]
        GameEndPopup gameWin = default;
        [SerializeField]
        GameEndPopup gameLose = default;
        [SerializeField]
        GameEndPopup roundWin = default;
        [SerializeField]
        GameEndPopup roundLose = default;
    }
}
