// Stand-in for Unity's UI Dropdown: options, the chosen index and its caption.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        [Serializable]
        public class OptionData
        {
            public string text;

            public OptionData()
            {
            }

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        // Shows the chosen option's text.
        public Text captionText;

        [SerializeField] private List<OptionData> optionList = new List<OptionData>();
        [SerializeField] private int current;
        [SerializeField] private DropdownEvent changed = new DropdownEvent();

        public List<OptionData> options
        {
            get => optionList;
            set
            {
                optionList = value;
                RefreshShownValue();
            }
        }

        public DropdownEvent onValueChanged
        {
            get => changed;
            set => changed = value;
        }

        /// <summary>Fires onValueChanged only on a change; ignored while there are no options.</summary>
        public int value
        {
            get => current;
            set
            {
                if (value == current || optionList.Count == 0)
                {
                    return;
                }
                current = Mathf.Clamp(value, 0, optionList.Count - 1);
                RefreshShownValue();
                changed.Invoke(current);
            }
        }

        public void RefreshShownValue()
        {
            if (captionText != null)
            {
                // An index outside the options shows an empty caption in this stub; Unity's
                // Dropdown clamps the index and shows that option.
                captionText.text = current >= 0 && current < optionList.Count ? optionList[current].text : "";
            }
        }
    }
}
