using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ellavik.i18n
{
	/// <summary>
	/// Texts of every key in every language. Each entry's texts follow the order of languages,
	/// e.g. languages ["en-us", "de-de"] and texts ["Play", "Spielen"].
	/// </summary>
	[CreateAssetMenu(fileName = "TranslationTable", menuName = "Configs/TranslationTable")]
	public class TranslationTable : ScriptableObject
	{
		[SerializeField] private string[] languages;
		[SerializeField] private List<Entry> entries;

		public string[] Languages => languages;

		/// <summary>
		/// Null when the key or its text for that language is missing.
		/// </summary>
		public string GetText(string key, string language)
		{
			int index = Array.IndexOf(languages, language);
			var entry = entries.Find(e => e.key == key);
			if (entry == null || index < 0 || index >= entry.texts.Length)
				return null;
			return entry.texts[index];
		}

		[Serializable]
		private class Entry
		{
			public string key;
			public string[] texts;
		}
	}
}
