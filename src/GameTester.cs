/*
 * Debug-build buttons that draw tiles from the deck and award points, with a label kept showing
 * how many tiles remain.
 */
using Dominoes.Gameplay;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class GameTester : MonoBehaviour
{
    [SerializeField] private GameObject testerBtns;
    [SerializeField] private bool isActive = true;
    [SerializeField] private Deck deck;
    [SerializeField] private Text deckTilesAmount;
    [SerializeField] private FennoVo.InGameNotificationSystem.NotificationLogger notificationLogger;


    public void RemoveTileFromDeck()
    {
        // On an empty deck it closes the deck view instead of drawing.
        if (deck.IsEmpty)
        {
            DeckManager.instance.CloseDeck();
            return;
        }

        deck.Draw();
        deckTilesAmount.text = "Tile In Deck: " + deck.Tiles.Count;
        // Resynchronises the deck images after the draw changes the count.
        DeckManager.instance.SyncWithActualDeck();
    }


    public void IncreasePlayerScore()
    {
        GameManager.Instance.HumanPlayer.AddPoints(1);
    }

    void Awake()
    {
        // The buttons show only in debug builds with isActive set.
        testerBtns.SetActive(Debug.isDebugBuild && isActive);
    }

    private void Start()
    {
        GameManager.Instance.onAnyPlayerDrewTile += OnAnyPlayerDrawTile;
    }

    private void OnAnyPlayerDrawTile(Gameplay.Player player)
    {
        deckTilesAmount.text = "Tile In Deck: " + deck.Tiles.Count;
    }
}
