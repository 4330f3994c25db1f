using UnityEngine;
using UnityEngine.UI;

namespace Dominoes.Board
{
    /// <summary>
    /// Marker on a tile side that hints at the points a play there would score in All Fives.
    /// Hidden (inactive) until Show.
    /// </summary>
    public class HintPoint : MonoBehaviour
    {
        [SerializeField] private Text pointsText;

        public void Show(int points)
        {
            pointsText.text = points.ToString();
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
