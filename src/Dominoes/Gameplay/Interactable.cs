using System;
using Dominoes.Board;
using UnityEngine;

namespace Dominoes.Gameplay
{
    /// <summary>
    /// Makes a hand tile respond to taps and drags while IsActive is set, and reports them through
    /// its events.
    /// </summary>
    public class Interactable : MonoBehaviour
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
