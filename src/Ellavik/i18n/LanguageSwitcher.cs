/*
 * Makes the language at the given option index TranslationManager's current language.
 */
using UnityEngine;

namespace Ellavik.i18n
{
	public class LanguageSwitcher : MonoBehaviour
	{
		[SerializeField] private string[] languages;

		public void SwitchLanguage(int option)
		{
			TranslationManager.CurrentLanguage = languages[option];
		}
	}
}
