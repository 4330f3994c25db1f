using System;
using UnityEngine;

namespace Ellavik.i18n
{
	/// <summary>
	/// Keeps the chosen language in PlayerPrefs and looks texts up in the TranslationTable asset
	/// from Resources. Language codes look like "en-us".
	/// </summary>
	public static class TranslationManager
	{
		private const string LANGUAGE_KEY = "Language";
		private const string DEFAULT_LANGUAGE = "en-us";
		private const string TABLE_PATH = "TranslationTable";

		private static TranslationTable table;

		/// <summary>
		/// Raised only when the language really changes.
		/// </summary>
		public static event Action OnLanguageChanged;

		public static string CurrentLanguage
		{
			get => PlayerPrefs.GetString(LANGUAGE_KEY, DEFAULT_LANGUAGE);
			set
			{
				if (value == CurrentLanguage)
					return;
				PlayerPrefs.SetString(LANGUAGE_KEY, value);
				OnLanguageChanged?.Invoke();
			}
		}

		/// <summary>
		/// Null until a table asset exists; it is looked up again while missing.
		/// </summary>
		private static TranslationTable Table => table != null ? table : (table = Resources.Load<TranslationTable>(TABLE_PATH));

		/// <summary>
		/// Position of the current language in the table, 0 when it is not listed.
		/// </summary>
		public static int GetLanguageIndex()
		{
			if (Table == null)
				return 0;
			return Math.Max(0, Array.IndexOf(Table.Languages, CurrentLanguage));
		}

		/// <summary>
		/// The English text when the current language has none, the key itself when neither has.
		/// </summary>
		public static string GetText(string key)
		{
			if (Table == null)
				return key;
			return Table.GetText(key, CurrentLanguage) ?? Table.GetText(key, DEFAULT_LANGUAGE) ?? key;
		}
	}
}
