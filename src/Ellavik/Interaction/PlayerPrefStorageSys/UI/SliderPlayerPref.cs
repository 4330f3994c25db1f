/*
 * Keeps a Slider's value in PlayerPrefs as a float, loading it on Start and saving every change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ellavik.Interaction.PlayerPrefStorageSys.UI
{
	[RequireComponent(typeof(Slider))]
	public class SliderPlayerPref : PlayerPrefMediator, ILoadedValueSource<float>
	{
		private Slider slider;

		public float LoadedValue => LoadFloatValue();

		private void Start()
		{
			slider = GetComponent<Slider>();
			slider.onValueChanged.AddListener(OnValueChanged);
			slider.value = LoadedValue;
			InvokeOnValueLoaded();
		}

		private void OnValueChanged(float value)
		{
			SaveFloatValue(value);
		}

		private void OnDestroy()
		{
			// Start may not have run, leaving slider unset.
			if (slider)
			{
				slider.onValueChanged.RemoveListener(OnValueChanged);
			}
		}
	}
}
