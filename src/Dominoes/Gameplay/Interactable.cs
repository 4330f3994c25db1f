using System;
using Dominoes.Board;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Dominoes.Gameplay
{
    /// <summary>
    /// Makes a hand tile respond to taps and drags while IsActive is set, and reports them through
    /// its events. Pointer down selects; a drag follows the pointer and ends with drag end and
    /// deselect; a tap without a drag only raises onClicked.
    /// </summary>
    public class Interactable : MonoBehaviour, IPointerDownHandler, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public event Action<Interactable> onSelect;
        public event Action<Interactable> onStartDrag;
        public event Action<Interactable> onDrag;
        public event Action<Interactable> onDragEnd;
        public event Action<Interactable> onDeselect;
        public event Action<Interactable> onClicked;

        public Tile Tile { get; set; }

        public bool IsActive { get; set; }

        public bool IsDragged { get; private set; }

        /// <summary>
        /// Set by a pointer down on an active tile; a drag clears it, so the release is no tap.
        /// </summary>
        private bool isPressed;

        private static Mechanics mechanics;

        public void OnPointerDown(PointerEventData eventData)
        {
            isPressed = IsActive;
            if (isPressed)
                onSelect?.Invoke(this);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!isPressed || !IsActive)
                return;
            isPressed = false;
            onClicked?.Invoke(this);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (!isPressed || !IsActive)
                return;
            isPressed = false;
            IsDragged = true;
            onStartDrag?.Invoke(this);
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (!IsDragged)
                return;
            if (mechanics == null)
                mechanics = FindObjectOfType<Mechanics>();
            transform.position = mechanics.GetPointerWorldPosition();
            onDrag?.Invoke(this);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            OnEndDrag();
        }

        /// <summary>
        /// Ends a running drag; it does nothing when the tile is not dragged.
        /// </summary>
        public void OnEndDrag()
        {
            if (!IsDragged)
                return;
            IsDragged = false;
            onDragEnd?.Invoke(this);
            onDeselect?.Invoke(this);
        }
    }
}
