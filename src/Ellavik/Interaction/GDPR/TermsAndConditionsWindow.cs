/*
 * Sets up a terms window for one of two modes: CURRENT shows the current text as title with a
 * close button, UPDATED shows the updated text with an accept button, so exactly one button is
 * active.
 */
using Ellavik.i18n;
using TMPro;
using UnityEngine;

namespace Ellavik.Interaction.GDPR
{
	public class TermsAndConditionsWindow : MonoBehaviour
	{
		private enum Mode
		{
			CURRENT,
			UPDATED
		}

		[SerializeField] private GameObject acceptButton;
		[SerializeField] private GameObject closeButton;
		[SerializeField] private TranslatableString currentGdprText;
		[SerializeField] private TranslatableString updatedGdprText;
		[SerializeField] private TMP_Text titleText;

		[SerializeField]
		private Mode currentMode = Mode.UPDATED;

		private void OnEnable()
		{
			UpdateConfig();
		}

		private void UpdateConfig()
		{
			switch (currentMode)
			{
				case Mode.CURRENT:
					titleText.text = currentGdprText.Data;
					break;
				case Mode.UPDATED:
					titleText.text = updatedGdprText.Data;
					break;
			}
			acceptButton.SetActive(currentMode == Mode.UPDATED);
			closeButton.SetActive(currentMode == Mode.CURRENT);
		}

		/// <summary>
		/// Runs in the editor when inspector values change, so switching the mode previews the
		/// matching title and buttons.
		/// </summary>
		private void OnValidate()
		{
			// Until the title and buttons are assigned there is nothing to preview.
			if (titleText == null || acceptButton == null || closeButton == null)
			{
				return;
			}
			UpdateConfig();
		}
	}
}
