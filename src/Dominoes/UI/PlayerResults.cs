/*
 * Fills one result row with a player's round and total points as they stand when Init is called;
 * later changes are not shown.
 */
using Dominoes.Gameplay;
using Gameplay;
using UnityEngine;
using UnityEngine.UI;

namespace Dominoes.UI
{
    public class PlayerResults : MonoBehaviour
    {
        [SerializeField] private Text roundScore;
        [SerializeField] private Text totalScore;

        public void Init(Player player)
        {
            roundScore.text = player.RoundPoints.ToString();
            totalScore.text = player.TotalPoints.ToString();
        }
    }
}
