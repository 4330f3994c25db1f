/*
 * Turns the human player's hand input into moves: selecting a tile highlights where it fits,
 * clicking plays it when only one placement exists, and ending a drag plays it or returns it by
 * drop position. Every path ends by clearing highlights and, in all-fives mode, point hints.
 */
using System.Collections.Generic;
using Dominoes.Board;
using UnityEngine;

namespace Dominoes.Gameplay
{
    public class Mechanics : MonoBehaviour
    {
        private enum Zone
        {
            Board,
            Hand
        }

        private Board.Board board;
        private Hand hand;

        private GameManager gameManager;

        /// <summary>
        /// Caches the manager, hand and board, and must run before the hand builds tiles, because
        /// each tile copies the hand's handlers when it is created.
        /// </summary>
        public void Init()
        {
            gameManager = GameManager.Instance;
            hand = gameManager.hand;
            board = gameManager.board;
            hand.onTileSelected += HighlightTile;
            hand.onTileDeselected += PutTileOnBoard;
            hand.onClicked += OnTileClicked;
        }

        /// <summary>
        /// Returns the screen position of the first touch, or of the mouse when there is none, with
        /// z set to zero; no conversion to world space is done.
        /// </summary>
        public Vector3 GetPointerWorldPosition()
        {
            var worldPos = Input.mousePosition;

            if (Input.touchCount > 0)
                worldPos = Input.GetTouch(0).position;

            worldPos.z = 0f;
            return worldPos;
        }

        /*
         * Highlights the tiles in the board in which the initial tile spot can be placed
         */
        private void HighlightTile(Interactable interactable)
        {
            board.HighlightTiles(interactable.Tile);
            if (this.gameManager.IsModeAllFives) this.board.ShowPointHints(interactable.Tile);
        }
        
        private void OnTileClicked(Interactable interactable) {
            // An empty board accepts any tile; otherwise the tile is played only when exactly one
            // side fits, and with zero or two fitting sides the click places nothing.
            if (board.TilesOnBoard.Count == 0) {
                board.PutTile(interactable.Tile);
                gameManager.HumanPlayer.tiles.Remove(interactable.Tile.ValueVector);
                hand.RemoveTile(interactable.Tile);
                hand.SetInteractable(false);
            } else {
                var sides = board.GetConnectableTileSides(interactable.Tile);
                if (sides.Count == 1) {
                    board.PutTile(interactable.Tile);
                    gameManager.HumanPlayer.tiles.Remove(interactable.Tile.ValueVector);
                    hand.RemoveTile(interactable.Tile);
                    hand.SetInteractable(false);
                }
            }

            board.UnHighlightTiles();
            if (this.gameManager.IsModeAllFives) this.board.HidePointHints();
        }


        /*
         * Method that handles putting a tile on the board when deselecting it
         */
        private void PutTileOnBoard(Interactable interactable)
        {
            // The hand is disabled first; only a tile returned to the hand re-enables tiles below,
            // so after a play the hand stays inactive.
            hand.SetInteractable(false);
            //determine the droping zone of the tile
            switch (DetermineZone(interactable.Tile))
            {
                case Zone.Board:
                    board.PutTile(interactable.Tile);
                    gameManager.HumanPlayer.tiles.Remove(interactable.Tile.ValueVector);
                    hand.RemoveTile(interactable.Tile);
                    break;
                case Zone.Hand:
                    hand.ReturnTile(interactable.Tile);
                    if (board.TilesOnBoard.Count == 0)
                    {
                        // On an empty board in Classic mode only doubles are enabled.
                        if (gameManager.GameSettings.GameMode == GameManager.GameMode.Classic)
                            hand.SetDoublesActive();
                        else
                            hand.SetTilesActive();
                    }
                    else
                    {
                        hand.SetTilesActive();
                    }
                    break;
            }

            board.UnHighlightTiles();
            if (this.gameManager.IsModeAllFives) this.board.HidePointHints();
        }

        /*
         * Determines if the tile was dragged back in the hand area or
         * in the table area
         */
        private Zone DetermineZone(Tile tile)
        {
            var worldCornersHand = new Vector3[4];
            var worldCornersTile = new Vector3[4];

            hand.GetComponent<RectTransform>().GetWorldCorners(worldCornersHand);
            tile.GetComponent<RectTransform>().GetWorldCorners(worldCornersTile);

            // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so index 1 is
            // the hand's top edge; a tile pivot at y 350 above a top of 300 counts as on the
            // board.
            if (worldCornersHand[1].y < tile.transform.position.y)
                return Zone.Board;

            return Zone.Hand;
        }
    }
}
