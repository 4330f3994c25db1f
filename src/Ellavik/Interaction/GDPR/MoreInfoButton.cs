/*
 * Button that shows or hides a details object and labels itself to match: the less-info text while
 * the object is shown, the more-info text while hidden. The label is set again from the object's
 * current state whenever TranslationManager reports a language change, and that subscription is
 * removed on destroy.
 */
using Ellavik.i18n;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Ellavik.Interaction.GDPR
{
	public class MoreInfoButton : MonoBehaviour
	{
		[SerializeField]
		private TranslatableString moreInfoText;

		[SerializeField]
		private TranslatableString lessInfoText;

		[SerializeField]
		private TMP_Text text;

		[SerializeField]
		private Button myButton;

		[SerializeField]
		private GameObject target;

		protected void Start()
		{
			myButton.onClick.AddListener(Toggle);
			UpdateText();
			TranslationManager.OnLanguageChanged += UpdateText;
		}

		protected void OnDestroy()
		{
			TranslationManager.OnLanguageChanged -= UpdateText;
		}

		private void UpdateText()
		{
			SetText(target.activeSelf ? lessInfoText.Data : moreInfoText.Data);
		}

		private void Toggle()
		{
			if (target.activeSelf)
			{
				target.SetActive(false);
				SetText(moreInfoText.Data);
			}
			else
			{
				target.SetActive(true);
				SetText(lessInfoText.Data);
			}
		}

		private void SetText(string newText)
		{
			text.text = newText;
		}
	}
}
