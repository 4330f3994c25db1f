// Stand-in for Unity's UI InputField: text with change-only events.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField] private string textValue = "";
        [SerializeField] private OnChangeEvent changed = new OnChangeEvent();

        public OnChangeEvent onValueChanged
        {
            get => changed;
            set => changed = value;
        }

        public string text
        {
            get => textValue;
            set
            {
                value ??= "";
                if (textValue == value)
                {
                    return;
                }
                textValue = value;
                changed.Invoke(value);
            }
        }
    }
}
