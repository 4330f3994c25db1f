using UnityEngine;

namespace Dominoes.Board
{
    /// <summary>
    /// A joint of a tile: normalized pivot position, outward direction and whether a tile is
    /// already attached there. A class, so a busy flag set through one reference is seen by all.
    /// </summary>
    public class PivotPoint
    {
        public Vector2 Position { get; set; }
        public Vector2 Direction { get; set; }
        public bool IsBusy { get; set; }
    }
}
