// Stand-in for Unity's UI Button: click and submit run onClick.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent clicked = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get => clicked;
            set => clicked = value;
        }

        /// <summary>
        /// Any pointer button presses here; Unity's Button reacts to the left button only.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            Press();
        }

        public void OnSubmit(BaseEventData eventData)
        {
            Press();
        }

        private void Press()
        {
            if (IsActive() && IsInteractable())
            {
                clicked.Invoke();
            }
        }
    }
}
