using System;
using UnityEngine;

namespace Ellavik.i18n
{
	/// <summary>
	/// A translation key set in the inspector; Data is its text in the current language.
	/// </summary>
	[Serializable]
	public class TranslatableString
	{
		[SerializeField] private string key;

		public string Data => TranslationManager.GetText(key);
	}
}
