/*
 * Holds one player's hand as a list of pip pairs, along with round and total scores, and events
 * for hand size, total score updates and name changes. AddTile and RemoveTile raise tilesChanged
 * with the new count after each change. AddTile also reports the draw through GameManager's
 * onAnyPlayerDrewTile. WaitForInput is a coroutine that yields each frame until
 * PlayerInputsTileDraw sets the flag, then clears it for the next wait.
 */
using Dominoes.Gameplay;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay
{
    public class Player
    {
        public List<Vector2Int> tiles = new List<Vector2Int>();
        int totalPoints = 0;
        bool isPlayerDrawingTile = false;

        public event System.Action<int> tilesChanged;
        public event System.Action<Player> UpdateTotalPoints;
        public event System.Action<string> nameUpdated;

        public int SumOfTilesValue
        {
            get
            {
                int sumOfTilesValue = 0;
                foreach (var tile in tiles)
                {
                    sumOfTilesValue += tile.x;
                    sumOfTilesValue += tile.y;
                }
                return sumOfTilesValue; 
            }
        }

        public int MinTileValue
        {
            get
            {
                // Starts at 6, so an empty hand returns 6. Example: a hand of (2,5) and (4,4)
                // gives 2.
                int minTileValue = 6;
                foreach (var tile in tiles)
                {
                    minTileValue = Mathf.Min(minTileValue, tile.x, tile.y);
                }
                return minTileValue;
            }
        }

        public int MinValueTileValue
        {
            get
            {
                // Lowest sum of a single tile's halves, starting at 12, so an empty hand returns
                // 12.
                int minValueTileValue = 12;
                foreach (var tile in tiles)
                {
                    int tileValue = tile.x + tile.y;
                    minValueTileValue = Mathf.Min(minValueTileValue, tileValue);
                }
                return minValueTileValue;
            }
        }

        public int RoundPoints { get; private set; } = 0;
        public int TotalPoints { get { return totalPoints; } private set { totalPoints = value; } }
        public Transform TileStartPosition { get; set; }

        /// <summary>
        /// Adds to both scores. ResetRoundScore later clears only the round part.
        /// </summary>
        public void AddPoints(int point)
        {
            RoundPoints += point;
            TotalPoints += point;
        }

        public void UpdateTotalScore()
        {
            UpdateTotalPoints(this);
        }
        
        public void AddTile(Vector2Int tile)
        {
            tiles.Add(tile);
            tilesChanged?.Invoke(tiles.Count);
            GameManager.Instance.onAnyPlayerDrewTile?.Invoke(this);
        }

        public void PlayerInputsTileDraw() { isPlayerDrawingTile = true; }

        public IEnumerator WaitForInput()
        {
            while (!isPlayerDrawingTile) { yield return null; }
            isPlayerDrawingTile = false;

        }

        public virtual IEnumerator DrawTileAnimation()
        {
            yield return DeckManager.instance.PlayerDrawAnimation();
            yield break;
        }

        public void RemoveTile(Vector2Int tile)
        {
            // Removes only the first equal tile. The count event fires even if the tile was not in
            // the hand.
            tiles.Remove(tile);
            tilesChanged?.Invoke(tiles.Count);
        }

        public void ResetRoundScore()
        {
            RoundPoints = 0;
        }

        public void ResetTotalScore()
        {
            // Unlike ResetRoundScore, this also raises UpdateTotalPoints.
            TotalPoints = 0;
            UpdateTotalPoints(this);
        }
    }
}
