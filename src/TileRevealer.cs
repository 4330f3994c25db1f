/*
 * Shows the AI player's remaining tiles in a panel that animates its height. The panel closes,
 * tilesParent is refilled with one tile per AI tile vector, and the panel reopens. The new tiles
 * then go to the flying points manager for the point count animation. Awake derives the open and
 * closed sizes from the panel's starting width, and Reset restores that size and removes every
 * tile.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using SELNOMEX.Utils;
using System.Collections.Generic;
using Dominoes;
using Dominoes.Gameplay;
using System.Linq;
using Dominoes.Board;
using Dominoes.UI;
using SRF;

public class TileRevealer : MonoBehaviour
{
    [SerializeField] private float openedSizeDeltaY = 265f;
    [SerializeField] private float closedSizeDeltaY;

    [Header("Animation Settings")]
    [SerializeField] private float openAnimDuration = 1f;
    [SerializeField] private Ease openEase = Ease.Linear;
    [SerializeField] private float delayInBtwn = .5f;
    [SerializeField] private Ease closeEase = Ease.Linear;
    [SerializeField] private float closeAnimDuration = 1f;

    [SerializeField] private Transform tilesParent;
    [SerializeField] private FlyingPointsManager flyingPointsManager;

    private List<Tile> revealedTiles = new List<Tile>();

    private RectTransform panelRectTransform;
    private Vector2 openedDeltaSize;
    private Vector2 closedDeltaSize;
    private Vector2 initialDeltaSize;


    public IEnumerator RevealTiles()
    {
        // The reveal only runs when tilesParent already has children; with none, the panel keeps
        // its size and no tiles are made.
        if(tilesParent.childCount <= 0)
        {
            yield break;
        }

        panelRectTransform.DOSizeDelta(closedDeltaSize, closeAnimDuration).SetEase(closeEase).OnComplete(() => 
        {
            // Tiles of an earlier reveal are children of tilesParent and go with it.
            revealedTiles.Clear();
            ClearActualTiles();
            InsertTiles();

            panelRectTransform.DOSizeDelta(openedDeltaSize, openAnimDuration).SetEase(openEase).SetDelay(delayInBtwn);
        });

        // Waits for the close, the delay and the open. Example: 1 + 0.5 + 1 gives a 2.5 s wait.
        yield return new WaitForSeconds(closeAnimDuration + delayInBtwn + openAnimDuration);
    }

    public IEnumerator SumUpPointsAnim()
    {
        // Uses the tiles built by the last reveal, so run it after RevealTiles has finished.
        yield return flyingPointsManager.SumUpPointsAnim(revealedTiles, false);
    }

    private void Awake()
    {
        panelRectTransform = GetComponent<RectTransform>();
        initialDeltaSize = panelRectTransform.sizeDelta;
        // Only the height changes between states; the width stays the panel's starting width.
        openedDeltaSize = new Vector2(initialDeltaSize.x, openedSizeDeltaY);
        closedDeltaSize = new Vector2(initialDeltaSize.x, closedSizeDeltaY);
    }

    private void InsertTiles()
    {
        foreach (Vector2Int tileVector in GameManager.Instance.AiPlayer.tiles)
        {
            revealedTiles.Add(InitTile(tileVector));
        }
    }

    public void Reset()
    {
        panelRectTransform.sizeDelta = initialDeltaSize;
        ClearRevealedTiles();
        ClearActualTiles();
    }

    private void ClearRevealedTiles()
    {
        revealedTiles.ToList().ForEach(t => Destroy(t.gameObject));
        revealedTiles.Clear();
    }

    private void ClearActualTiles()
    {
        // Destroy is deferred to the end of the frame, so during the close callback the old
        // children sit beside the new tiles until then.
        tilesParent.GetChildren().ToList().ForEach(t => Destroy(t.gameObject));
    }

    private Tile InitTile(Vector2Int tileVector)
    {
        var tile = Instantiate(GameData.Instance.tilePrefab, tilesParent);
        tile.Init(tileVector);
        tile.Effect3D.SetActive(false);
        return tile;
    }

    public void TestTileRevealer()
    {
        CoroutineManager.StartCoroutine(RevealTiles());
    }

    public void TestPointsSumUpAnim()
    {
        CoroutineManager.StartCoroutine(SumUpPointsAnim());
    }
}
