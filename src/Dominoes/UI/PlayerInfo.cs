/*
 * Drives one player's side panel. Init ties the panel to a Player, whose tile-count, total-points
 * and name events then keep the panel's name, score and hand display current. For AI players the
 * hand is mirrored as opponent tile objects in parallel portrait and landscape lists. Pairs are
 * added or destroyed as the count changes, and OnAddNewTile is raised for each added tile. The
 * panel also tells the Player which anchor its tiles animate from, and re-points it when the
 * screen orientation changes.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Dominoes.Gameplay;
using Gameplay;
using UnityEngine;
using UnityEngine.UI;

namespace Dominoes.UI
{
    public class PlayerInfo : MonoBehaviour
    {
        [SerializeField] private bool isAI;
        [SerializeField] private Image inactiveAvatar;

        [SerializeField] private Text name;
        [SerializeField] private Text pointsText;

        [SerializeField] private Transform tilesParent;
        [SerializeField] private Transform tilesParentLandscape;

        [SerializeField] private Transform tileStartPosition;
        [SerializeField] private Transform tileStartPositionLandscape;

        /// <summary>
        /// Kept the same length as tilesLandscape, because SetTilesCount adds to and removes from
        /// both lists together.
        /// </summary>
        private List<GameObject> tiles = new List<GameObject>();
        private List<GameObject> tilesLandscape = new List<GameObject>();
        private Player player;

        public event Action OnAddNewTile;
        public bool IsActive { get; set; }

        public void Init(Player player)
        {
            inactiveAvatar.gameObject.SetActive(false);
            this.player = player;

            player.tilesChanged += SetTilesCount;
            player.UpdateTotalPoints += OnUpdateTotalPoints;
            player.nameUpdated += (playerName) =>
            {
                name.text = playerName;
            };

            // Init runs at every new game, so the panel's own handlers are removed before adding
            // them again.
            GameEventExposer.OnRoundEnded -= ResetTiles;
            GameEventExposer.OnRoundEnded += ResetTiles;

            OrientationManager.Instance.onOrientationChange -= OnOrientationChange;
            OrientationManager.Instance.onOrientationChange += OnOrientationChange;
            UpdateTileAnimStartPos(player);

            // Syncs the hand display to the current tile count, then zeroes both scores, so each
            // Init starts a fresh game for this player.
            SetTilesCount(player.tiles.Count);
            player.ResetRoundScore();
            player.ResetTotalScore();
        }

        private void OnDestroy()
        {
            GameEventExposer.OnRoundEnded -= ResetTiles;
            OrientationManager.Instance.onOrientationChange -= OnOrientationChange;
        }

        /// <summary>
        /// Forgets the objects, so the next SetTilesCount starts counting from zero. The landscape
        /// ones are destroyed; the portrait ones are left to the TileRevealer, which swaps them
        /// for the revealed tiles and clears them before the next deal.
        /// </summary>
        public void ResetTiles()
        {
            tilesLandscape.ForEach(Destroy);
            tiles.Clear();
            tilesLandscape.Clear();
        }

        public void SetTilesCount(int tilesCount)
        {
            // A positive value means tiles were lost: with 5 shown and tilesCount 3, the change is
            // 2 and the last two pairs are destroyed. A negative value means tiles were gained: 3
            // to 5 gives -2, and two pairs are created.
            int tilesChange = tiles.Count - tilesCount;

            if (tilesChange > 0)
            {
                for (int i = 0; i < tilesChange; i++)
                {
                    Destroy(tiles[tiles.Count - 1]);
                    Destroy(tilesLandscape[tilesLandscape.Count - 1]);

                    tiles.RemoveAt(tiles.Count - 1);
                    tilesLandscape.RemoveAt(tilesLandscape.Count - 1);
                }
            }

            // Only AI hands are mirrored. For a human panel both lists stay empty, so the change
            // is never positive and the removal loop above never runs either.
            if (tilesChange < 0 && isAI)
            {
                for (int i = 0; i < -tilesChange; i++)
                {
                    tiles.Add(Instantiate(GameData.Instance.tileInOpponentHandPrefab, tilesParent));
                    tilesLandscape.Add(Instantiate(GameData.Instance.tileInOpponentHandPrefab, tilesParentLandscape));
                    OnAddNewTile?.Invoke();
                }
            }
        }

        public void OnUpdateTotalPoints(Player player)
        {
            // The label must hold an integer, since the tween starts from the number currently
            // shown. It counts from there to TotalPoints over half a second, slowly at first
            // (InQuint).
            int currentPoints = int.Parse(pointsText.text);

            DOTween.To(x => { pointsText.text = ((int)x).ToString(); }, currentPoints, player.TotalPoints, 0.5f)
                .SetEase(Ease.InQuint);
        }

        /// <summary>
        /// Picks the portrait or landscape anchor to match the orientation at the time of the call.
        /// </summary>
        private void UpdateTileAnimStartPos(Player player)
        {
            player.TileStartPosition = OrientationManager.Instance.IsPortrait
                ? tileStartPosition.transform
                : tileStartPositionLandscape.transform;
        }

        /// <summary>
        /// Re-points this panel's player's start anchor, unless it is that player's turn.
        /// </summary>
        private void OnOrientationChange(bool isPortrait)
        {
            if (GameManager.Instance.Players.IndexOf(player) == GameManager.Instance.CurrentTurnPlayerIndex) return;

            UpdateTileAnimStartPos(player);
        }
    }
}
