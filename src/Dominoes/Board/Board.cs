using System.Collections.Generic;
using UnityEngine;

namespace Dominoes.Board
{
    /// <summary>
    /// The tiles laid on the table and the open ends new tiles can join.
    /// </summary>
    public class Board : MonoBehaviour
    {
        /// <summary>
        /// In the order they were played.
        /// </summary>
        public List<Tile> TilesOnBoard { get; } = new List<Tile>();

        /// <summary>
        /// Pip values of the open ends. Empty until placement is written.
        /// </summary>
        public List<int> GetAvailableSideValues()
        {
            return new List<int>();
        }

        /// <summary>
        /// Open-end sides the tile could join. Empty until placement is written.
        /// </summary>
        public List<TileSide> GetConnectableTileSides(Tile tile)
        {
            return new List<TileSide>();
        }

        public void PutTile(Tile tile)
        {
        }

        public void AiPutsTile(Vector2Int tile)
        {
        }

        public void HighlightTiles(Tile tile)
        {
        }

        public void UnHighlightTiles()
        {
        }

        public void ShowPointHints(Tile tile)
        {
        }

        public void HidePointHints()
        {
        }
    }
}
