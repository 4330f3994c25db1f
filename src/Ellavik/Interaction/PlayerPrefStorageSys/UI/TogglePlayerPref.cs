/*
 * Keeps a Toggle's state in PlayerPrefs as an int, 1 for on and 0 for off, loading it on Start and
 * saving every change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ellavik.Interaction.PlayerPrefStorageSys.UI
{
	[RequireComponent(typeof(Toggle))]
	public class TogglePlayerPref : PlayerPrefMediator, ILoadedValueSource<bool>
	{
		private Toggle toggle;

		public bool LoadedValue => LoadBoolValue();

		private void Start()
		{
			toggle = GetComponent<Toggle>();
			toggle.onValueChanged.AddListener(OnValueChanged);
			toggle.isOn = LoadedValue;
			InvokeOnValueLoaded();
		}

		private void OnValueChanged(bool value)
		{
			SaveIntValue(value ? 1 : 0);
		}

		private void OnDestroy()
		{
			// Start may not have run, leaving toggle unset.
			if (toggle)
			{
				toggle.onValueChanged.RemoveListener(OnValueChanged);
			}
		}
	}
}
