/*
 * Holds the undealt tiles of a double-six set as (x, y) pairs with x ≥ y. Init rebuilds the set.
 * Tiles leave at random through Draw, as a random double through DrawDouble, or by value through
 * Remove. Only Draw refreshes the on-screen count, so the other two leave the label as it was.
 */
using System.Collections.Generic;
using Dominoes.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Dominoes.Gameplay
{
    public class Deck : MonoBehaviour
    {
        private List<Vector2Int> tiles = new List<Vector2Int>();

        [SerializeField] private Text tileAmountInDeckText;


        public List<Vector2Int> Tiles
        {
            get { return tiles; }
        }

        public bool IsEmpty
        {
            get { return tiles.Count == 0; }
        }

        /// <summary>
        /// Clears and refills the deck. For each x from 0 to 6, y runs 0..x, so x = 2 adds (2,0),
        /// (2,1) and (2,2), giving 28 tiles in all.
        /// </summary>
        public void Init()
        {
            tiles.Clear();

            for (int x = 0; x < 7; x++)
            {
                for (int y = 0; y <= x; y++)
                {
                    tiles.Add(new Vector2Int(x, y));
                }
            }
        }

        public Vector2Int DrawDouble()
        {
            int doubleValue = 0;
            // Tries random values 0–6 until one names a double still in the deck. A miss only
            // retries while some double remains.
            while (true)
            {
                doubleValue = Random.Range(0, 7);

                if (tiles.Exists(tile => tile.x == doubleValue && tile.y == doubleValue))
                    break;
                if (tiles.Exists(tile => tile.x == tile.y))
                    continue;

                break;
            }

            Vector2Int drawn = tiles.Find(tile => tile.x == doubleValue && tile.y == doubleValue);
            tiles.Remove(drawn);
            return drawn;
        }

        public Vector2Int Draw()
        {
            // Expects a non-empty deck: Random.Range(0, 0) yields 0, and indexing an empty list
            // throws.
            int index = Random.Range(0, tiles.Count);
            Vector2Int drawn = tiles[index];
            tiles.RemoveAt(index);

            tileAmountInDeckText.text = tiles.Count.ToString();

            return drawn;
        }

        public void Remove(Vector2Int tile)
        {
            tiles.Remove(tile);
        }
    }
}
