/*
 * Binds a UI Dropdown's selected index to an int PlayerPrefs entry: Start selects the stored
 * index, and each later change is saved at once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ellavik.Interaction.PlayerPrefStorageSys.UI
{
    [RequireComponent(typeof(Dropdown))]
    public class DropDownPlayerPref : PlayerPrefMediator, ILoadedValueSource<int>
    {
        private Dropdown dropDown;

        /// <summary>
        /// Value of the PlayerPref loaded into the Script.
        /// </summary>
        public int LoadedValue => LoadIntValue();

        private void Start()
        {
            dropDown = GetComponent<Dropdown>();
            // The listener is attached before the value is assigned, so setting a loaded index
            // that differs from the current selection also goes through OnValueChanged and saves
            // it again.
            dropDown.onValueChanged.AddListener(OnValueChanged);

            dropDown.value = LoadIntValue();
            InvokeOnValueLoaded();
        }

        private void OnValueChanged(int value)
        {
            SaveIntValue(value);
        }

        private void OnDestroy()
        {
            // The null-conditional covers destruction before Start has run, when dropDown was
            // never assigned.
            dropDown?.onValueChanged.RemoveListener(OnValueChanged);
        }
    }
}
