// Stand-in for Unity's UI ToggleGroup: at most one of its toggles is on.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class ToggleGroup : MonoBehaviour
    {
        public bool allowSwitchOff;

        // The active toggles that joined this group (they join on enable).
        private readonly List<Toggle> toggles = new List<Toggle>();

        /// <summary>Turns every other toggle of the group off.</summary>
        public void NotifyToggleOn(Toggle toggle)
        {
            foreach (var other in toggles.ToArray())
            {
                if (other != toggle)
                {
                    other.isOn = false;
                }
            }
        }

        public void SetAllTogglesOff()
        {
            bool oldAllowSwitchOff = allowSwitchOff;
            allowSwitchOff = true;
            foreach (var toggle in toggles.ToArray())
            {
                toggle.isOn = false;
            }
            allowSwitchOff = oldAllowSwitchOff;
        }

        internal bool AnyTogglesOn()
        {
            return toggles.Exists(t => t.isOn);
        }

        internal void Register(Toggle toggle)
        {
            if (!toggles.Contains(toggle))
            {
                toggles.Add(toggle);
            }
        }

        internal void Unregister(Toggle toggle)
        {
            toggles.Remove(toggle);
        }
    }
}
