// Stand-in for Unity's UI Toggle: isOn with change-only events, clicking and its toggle group.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();

        [SerializeField] private ToggleGroup toggleGroup;
        [SerializeField] private bool on;

        public ToggleGroup group
        {
            get => toggleGroup;
            set
            {
                if (toggleGroup != null)
                {
                    toggleGroup.Unregister(this);
                }
                toggleGroup = value;
                JoinGroup();
            }
        }

        /// <summary>Setting it fires onValueChanged only when the value changes; a group may keep it on.</summary>
        public bool isOn
        {
            get => on;
            set
            {
                if (on == value)
                {
                    return;
                }
                on = value;
                if (toggleGroup != null && toggleGroup.isActiveAndEnabled && IsActive()
                    && (on || (!toggleGroup.AnyTogglesOn() && !toggleGroup.allowSwitchOff)))
                {
                    bool changed = on;
                    on = true;
                    toggleGroup.NotifyToggleOn(this);
                    // When the group keeps a toggle on that was set off, this stub fires nothing;
                    // Unity's Toggle still invokes onValueChanged with true.
                    if (!changed)
                    {
                        return;
                    }
                }
                onValueChanged.Invoke(on);
            }
        }

        /// <summary>
        /// Any pointer button flips it here; Unity's Toggle reacts to the left button only.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            Flip();
        }

        public void OnSubmit(BaseEventData eventData)
        {
            Flip();
        }

        private void Flip()
        {
            if (IsActive() && IsInteractable())
            {
                isOn = !isOn;
            }
        }

        private void JoinGroup()
        {
            if (toggleGroup != null && IsActive())
            {
                toggleGroup.Register(this);
                if (on)
                {
                    toggleGroup.NotifyToggleOn(this);
                }
            }
        }

        private void OnEnable()
        {
            JoinGroup();
        }

        private void OnDisable()
        {
            if (toggleGroup != null)
            {
                toggleGroup.Unregister(this);
            }
        }
    }
}
