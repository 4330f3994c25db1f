/*
 * On Start, selects the dropdown entry for TranslationManager's current language index.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ellavik.i18n
{
	public class LanguageSetter : MonoBehaviour
	{
		[SerializeField] private Dropdown dropdown;

		private void Start()
		{
			dropdown.value = TranslationManager.GetLanguageIndex();
		}
	}
}
