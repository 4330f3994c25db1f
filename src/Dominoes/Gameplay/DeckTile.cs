/*
 * A clickable tile of the draw pile. Clicking it draws a tile for the human player, plays a sound
 * and hides the tile. DeckManager's static open and close events switch whether it can be clicked.
 * Hidden tiles stay non-interactive across opens until ResetVisibility shows them again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dominoes.Gameplay
{
    public class DeckTile : MonoBehaviour
    {
        [SerializeField] private GameObject allImages;

        private Button btn;

        public bool IsVisible { get; private set; }

        public void SetVisible(bool value)
        {
            allImages.SetActive(value);
            IsVisible = value;
        }

        private void Awake()
        {
            btn = GetComponent<Button>();
        }

        private void Start()
        {
            // The static events outlive this object, so OnDestroy removes these same two handlers.
            DeckManager.OnDeckOpenCalled += OnDeckOpenCalled;
            DeckManager.OnDeckCloseCalled += OnDeckCloseCalled;
            btn.onClick.AddListener(OnClick);

            IsVisible = true;
        }

        private void OnDestroy()
        {
            DeckManager.OnDeckOpenCalled -= OnDeckOpenCalled;
            DeckManager.OnDeckCloseCalled -= OnDeckCloseCalled;
        }

        private void OnClick()
        {
            GameManager.Instance.HumanPlayer.PlayerInputsTileDraw();
            SoundManager.Instance.PlayGetTile();
            SetVisible(false);
        }

        public void ResetVisibility()
        {
            SetVisible(true);
        }

        private void OnDeckCloseCalled() => btn.interactable = false;

        private void OnDeckOpenCalled()
        {
            // Keeps already drawn, hidden tiles disabled when the deck reopens.
            if (IsVisible)
                btn.interactable = true;
        }
    }
}
