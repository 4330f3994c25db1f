using System.Collections.Generic;
using Ellavik.i18n;
using Gameplay;
using Dominoes.Gameplay;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Dominoes.UI
{
    /// <summary>
    /// The component of the game end popup.
    /// </summary>
    public class GameEndPopup : MonoBehaviour
    {
        /// <summary>
        /// Initalizes the result elements with the apprioate data.
        /// </summary>
        /// <param name="players">Players of the game.</param>
        public void Init(List<global::Gameplay.Player> players)
        {
            UpdateResults(players);
            // The template gets the max points as its first format argument.
            winRule.text = string.Format(winRuleTemplate.Data,
                GameManager.Instance.GameSettings.MaxPoints);
        }

        /// <summary>
        /// Toggles the proper player results and updates them with the proper data.
        /// </summary>
        /// <param name="players"></param>
        private void UpdateResults(List<global::Gameplay.Player> players)
        {
            // Result slots beyond the player count are hidden, so extra slots in the list are
            // allowed.
            for (int i = 0; i < results.Count; i++)
            {
                if (i < players.Count)
                {
                    results[i].gameObject.SetActive(true);
                    results[i].Init(players[i]);
                }
                else
                {
                    results[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Stores the roulsts component of the players.
        /// </summary>
        [SerializeField]
        private List<PlayerResults> results = default;
        [SerializeField]
        private TranslatableString winRuleTemplate;
        [SerializeField]
        private Text winRule;
    }
}
