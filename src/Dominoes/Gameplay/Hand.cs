/*
 * Keeps the human player's tiles as objects under a placeholder and re-raises each tile's
 * Interactable events through its own events, so listeners subscribe on the hand. Tiles are added
 * from value vectors, removed when played and destroyed on reset. Activation helpers make all,
 * none, only doubles, or only connectable tiles respond, and a pause mid-drag ends the drag and
 * clears board highlights.
 */
using System;
using System.Collections;

using System.Collections.Generic;

using Dominoes.Board;
using Dominoes.UI;
using UnityEngine;

namespace Dominoes.Gameplay
{
    public class Hand : MonoBehaviour
    {
        [SerializeField]
        private Transform tilePlaceholder;

        [SerializeField]
        private FlyingPointsManager flyingPointsManager;

        public Color dominoFadeColor;

        public event Action<Interactable> onClicked;

        public event Action<Interactable> onTileDeselected;

        public event Action<Interactable> onTileDrag;

        public event Action<Interactable> onTileDragEnd;

        public event Action<Interactable> onTileSelected;
        public List<Tile> Tiles { get; } = new List<Tile>();

        public void AddTile(Vector2Int tileVector)
        {
            Tiles.Add(InitTile(tileVector));
        }

        /// <summary>
        /// Destroys any previous tiles first, so calling it again for a new round replaces the hand
        /// instead of appending.
        /// </summary>
        public void Init(List<Vector2Int> playerTiles)
        {
            ResetHand();
            foreach (var tileVector in playerTiles) AddTile(tileVector);
        }

        public void RemoveTile(Tile tile)
        {
            Tiles.Remove(tile);
        }


        public void ResetHand()
        {
            foreach (var tile in Tiles)
                Destroy(tile.gameObject);
            Tiles.Clear();
        }

        /// <summary>
        /// Dragging reparents a tile to the hand while it stays in Tiles, so this puts it back
        /// under the placeholder at its list index; the tile at index 2 returns to the third slot.
        /// </summary>
        public void ReturnTile(Tile tile)
        {
            tile.transform.SetParent(tilePlaceholder);
            tile.transform.SetSiblingIndex(Tiles.IndexOf(tile));
        }

        public void SetDoublesActive()
        {
            foreach (var tile in Tiles)
                if (tile.IsDouble)
                    tile.Interactable.IsActive = true;
                else
                    tile.Interactable.IsActive = false;
        }

        public void SetInteractable(bool interactable)
        {
            foreach (var tile in Tiles) tile.Interactable.IsActive = interactable;
        }

        public void SetTilesActive()
        {
            var board = GameManager.Instance.board;

            // With an empty board every tile is playable; otherwise a tile is active only if at
            // least one board side accepts it.
            foreach (var tile in Tiles)
                if (board.TilesOnBoard.Count == 0)
                    tile.Interactable.IsActive = true;
                else
                    tile.Interactable.IsActive = board.GetConnectableTileSides(tile).Count > 0;
        }

        public IEnumerator SumUpPointsAnim()
        {
            yield return flyingPointsManager.SumUpPointsAnim(Tiles, true);
        }

        private Tile InitTile(Vector2Int tileVector)
        {
            var newTile = Instantiate(GameData.Instance.interatableTilePrefab, tilePlaceholder);
            newTile.Init(tileVector);
            // Adding the event field copies its current handler list, so handlers attached to the
            // hand's events after this tile is created never receive its events.
            newTile.Interactable.onSelect += onTileSelected;
            newTile.Interactable.onStartDrag += tileInHand =>
            {
                tileInHand.transform.SetParent(transform);
            };
            newTile.Interactable.onDrag += onTileDrag;
            newTile.Interactable.onDragEnd += onTileDragEnd;
            newTile.Interactable.onDeselect += onTileDeselected;
            newTile.Interactable.onClicked += onClicked;
            newTile.Interactable.Tile = newTile;
            newTile.Interactable.IsActive = false;
            return newTile;
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            var gameManager = GameManager.Instance;
            // A copy is iterated so that changes to Tiles while ending a drag don't break the
            // loop.
            foreach (var tile in Tiles.ToArray()) 
            {
                if(tile.Interactable.IsDragged) 
                {
                    tile.Interactable.OnEndDrag();
                    gameManager.board.UnHighlightTiles();
                    if (gameManager.IsModeAllFives)
                        gameManager.board.HidePointHints();
                }
            }
        }
    }
}
