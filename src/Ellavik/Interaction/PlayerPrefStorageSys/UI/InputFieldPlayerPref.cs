/*
 * Keeps an InputField's text in PlayerPrefs, loading it on Start and saving every edit.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ellavik.Interaction.PlayerPrefStorageSys.UI
{
	[RequireComponent(typeof(InputField))]
	public class InputFieldPlayerPref : PlayerPrefMediator, ILoadedValueSource<string>
	{
		private InputField inputField;

		public string LoadedValue => LoadStringValue();

		private void Start()
		{
			inputField = GetComponent<InputField>();
			inputField.onValueChanged.AddListener(OnValueChanged);
			// The listener is already attached, so a loaded value that differs from the current
			// text is saved straight back.
			inputField.text = LoadedValue;
			InvokeOnValueLoaded();
		}

		private void OnValueChanged(string value)
		{
			SaveStringValue(value);
		}

		private void OnDestroy()
		{
			if (inputField)
			{
				inputField.onValueChanged.RemoveListener(OnValueChanged);
			}
		}
	}
}
