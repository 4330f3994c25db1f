/*
 * Animates the on-screen draw pile: it slides to screen centre on open and back to its starting x
 * on close, and keeps its tile images in step with the gameplay Deck. IsOpened changes only when a
 * slide completes. As a result, a second OpenDeck during an opening slide starts another slide,
 * and CloseDeck during one returns at once. The AI draw coroutine flies a cloned tile to the
 * opponent's hand, then hides one deck image.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dominoes;
using Dominoes.Gameplay;
using Dominoes.UI;
using DG.Tweening;
using UnityEngine;

public class DeckManager : MonoBehaviour
{
    public static DeckManager instance;

    [SerializeField] private Deck deck;
    [SerializeField] private List<DeckTile> tiles = new();

    [SerializeField] private float animDuration = 1f;

    public bool IsOpened { get; private set; }

    [SerializeField] private Ease openAnimEase;
    [SerializeField] private Ease closeAnimEase;
    public static event Action OnDeckOpenCalled;
    public static event Action OnDeckCloseCalled;

    [Header("Ai Draw Anim"), SerializeField]
    private float aiDrawAnimDuration = .5f;

    [SerializeField] private Ease aiDrawEase;
    [SerializeField] private Transform opponentHandTiles;
    /// <summary>
    /// X recorded in Start; closing slides return here.
    /// </summary>
    private float initialX;

    private Canvas canvas;


    public void OpenDeck(Action onCompleteAction = null)
    {
        if (IsOpened)
            return;
        OnDeckOpenCalled?.Invoke();
        // IsOpened flips in OnComplete, so the callback runs only after the slide finishes.
        transform.DOMoveX(Screen.width / 2, animDuration).SetEase(openAnimEase)
            .OnComplete(() =>
            {
                IsOpened = true;
                onCompleteAction?.Invoke();
            });
    }

    public void CloseDeck(Action onCompleteAction = null)
    {
        if (!IsOpened)
            return;
        OnDeckCloseCalled?.Invoke();
        transform.DOMoveX(initialX, animDuration).SetEase(closeAnimEase).OnComplete(
            () =>
            {
                IsOpened = false;
                onCompleteAction?.Invoke();
            });
    }

    public void ToggleDeck()
    {
        if (IsOpened)
        {
            CloseDeck();
        }
        else
            OpenDeck();
    }

    public IEnumerator AiDrawAnimation()
    {
        // Parented under the canvas fetched in Start, so this coroutine needs Start to have run.
        var tileClone = Instantiate(GameData.Instance.tileInOpponentHandPrefab, transform.position,
            Quaternion.identity, canvas.transform);
        var rect = tileClone.GetComponent<RectTransform>();
        var size = rect.sizeDelta;
        // Matches the clone to a tile already in the opponent's hand; with an empty hand it keeps
        // the prefab's size.
        if (opponentHandTiles.childCount > 0) size = opponentHandTiles.GetChild(0).GetComponent<RectTransform>().rect.size;
        rect.sizeDelta = size;


        tileClone.transform.DOMove(GameManager.Instance.AiPlayer.TileStartPosition.transform.position, aiDrawAnimDuration)
            .SetEase(aiDrawEase);
        // Waits for the same duration as the tween instead of waiting on the tween itself.
        yield return new WaitForSeconds(aiDrawAnimDuration);

        SoundManager.Instance.PlayGetTile();

        print("[AI DREW TILE COMPLETE]");
        // One deck image is hidden only after the flight, so the pile shrinks when the tile lands.
        SetDrewTilesToInvisibleInDeck();
        Destroy(tileClone);
    }

    public IEnumerator PlayerDrawAnimation()
    {
        Debug.LogWarning("[TODO] Player DRAW ANIMATION");
        yield return new WaitForSeconds(1f);
    }

    public int ActiveTileCount
    {
        get
        {
            // Counts images active in the hierarchy, which also requires their parents to be
            // active.
            var countActiveTile = 0;
            foreach (var tile in tiles)
            {
                if (tile.gameObject.activeInHierarchy)
                    countActiveTile++;
            }

            return countActiveTile;
        }
    }

    public void ResetDeck()
    {
        if (IsOpened)
            CloseDeck();

        foreach (var tile in tiles)
        {
            // Visibility is reset for every image, including when the deck was already closed.
            tile.ResetVisibility();
        }
    }

    void Awake()
    {
        if (instance == null)
            instance = this;
        else
            Destroy(this);
    }

    void Start()
    {
        GameEventExposer.OnRoundEnded += OnRoundEnded;
        OrientationManager.Instance.onOrientationChange += OnOrientationChange;
        initialX = transform.position.x;

        CloseDeck();
        canvas = UIController.Instance.GetCanvas();
    }

    void OnDestroy()
    {
        GameEventExposer.OnRoundEnded -= OnRoundEnded;
        OrientationManager.Instance.onOrientationChange -= OnOrientationChange;
    }

    private void OnOrientationChange(bool isPortrait)
    {
        // A zero-duration tween snaps an open deck to the new screen centre.
        if (IsOpened)
            transform.DOMoveX(Screen.width / 2, 0);
    }

    private void OnRoundEnded()
    {
        CloseDeck();
    }


    public void SyncWithActualDeck()
    {
        // Example: 10 active images and 8 deck tiles gives 2, so the images are rebuilt; a
        // negative difference rebuilds them too. The loop below needs tiles to hold at least as
        // many entries as the deck.
        var numOfTilesMissing = ActiveTileCount - deck.Tiles.Count;

        if (numOfTilesMissing == 0)
            return;

        //Set all tiles invisible
        foreach (var tile in tiles)
        {
            tile.SetVisible(false);
        }

        //Set remaining tiles in deck visible
        for (int i = 0; i < deck.Tiles.Count; i++)
        {
            tiles[i].SetVisible(true);
        }
    }

    private void SetDrewTilesToInvisibleInDeck()
    {
        foreach (var tile in tiles)
        {
            // Hides the first visible image in list order, so the pile empties from the front.
            if (tile.IsVisible)
            {
                tile.SetVisible(false);
                break;
            }
        }
    }
}
