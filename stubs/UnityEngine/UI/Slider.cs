// Stand-in for Unity's UI Slider: a clamped value with change-only events.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        /// <summary>
        /// Changing a bound leaves value unclamped here; Unity's Slider re-clamps it.
        /// </summary>
        public float minValue;
        public float maxValue = 1f;

        [SerializeField] private float current;
        [SerializeField] private SliderEvent changed = new SliderEvent();

        public SliderEvent onValueChanged
        {
            get => changed;
            set => changed = value;
        }

        public virtual float value
        {
            get => current;
            set
            {
                float clamped = Mathf.Clamp(value, Mathf.Min(minValue, maxValue), Mathf.Max(minValue, maxValue));
                if (current == clamped)
                {
                    return;
                }
                current = clamped;
                changed.Invoke(clamped);
            }
        }
    }
}
