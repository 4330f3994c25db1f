using UnityEngine;

namespace Dominoes.Board
{
    /// <summary>
    /// Marker on a tile side that hints at the points a play there would score in All Fives.
    /// </summary>
    public class HintPoint : MonoBehaviour
    {
    }
}
