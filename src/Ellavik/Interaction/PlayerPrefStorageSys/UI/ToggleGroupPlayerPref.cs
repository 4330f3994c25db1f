/*
 * Keeps which toggle of a group is on in PlayerPrefs as its index in toggles, with -1 meaning none
 * is on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Ellavik.Interaction.PlayerPrefStorageSys.UI
{
	[RequireComponent(typeof(ToggleGroup))]
	public class ToggleGroupPlayerPref : PlayerPrefMediator, ILoadedValueSource<int>
	{
		[SerializeField]
		private List<Toggle> toggles;

		private ToggleGroup toggleGroup;

		public int LoadedValue => LoadIntValue();

		private void Start()
		{
			toggleGroup = GetComponent<ToggleGroup>();
			toggles.ForEach(t => t.onValueChanged.AddListener(OnValueChanged));
			int loadedIndex = LoadIntValue();
			// Read before applying, since turning a toggle on saves its index and would create the
			// key; if it was absent, it is deleted again so the first load stores nothing.
			bool hasLoadedFirstTime = PlayerPrefs.HasKey(Key);
			if (loadedIndex == -1)
			{
				toggleGroup.SetAllTogglesOff();
			}
			else
			{
				toggles[loadedIndex].isOn = true;
				toggleGroup.NotifyToggleOn(toggles[loadedIndex]);
			}
			if (!hasLoadedFirstTime)
			{
				PlayerPrefs.DeleteKey(Key);
			}
			InvokeOnValueLoaded();
		}

		private void OnValueChanged(bool value)
		{
			SaveIntValue(toggles.FindIndex(t => t.isOn));
		}

		private void OnDestroy()
		{
			toggles.ForEach(t => t.onValueChanged.RemoveListener(OnValueChanged));
		}
	}
}
