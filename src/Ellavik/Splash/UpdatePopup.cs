/*
 * Popup for forced or suggested updates. Show activates either the forced or the normal set of
 * child objects, sets the message and keeps a dismiss callback. Dismiss hides the popup and runs
 * that callback, Quit closes the app, and Update opens the store page for the validator's update
 * identifier, or for the app's own identifier when no validator is assigned.
 */
using System;
using Ellavik.Interaction;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;

namespace Ellavik.Splash
{
    public class UpdatePopup : MonoBehaviour
    {
        [SerializeField] private GameObject[] forcedComponents;
        [SerializeField] private GameObject[] normalComponents;
        [SerializeField] private TextMeshProUGUI messageField;
        [SerializeField] private VersionValidator validator; 

        private Action dismissCallback;

        public void Show(bool isForced, Action onDismiss, string message)
        {
            // Each Show replaces the previous callback; with a null callback, as used for forced
            // updates, dismissing only hides the popup.
            dismissCallback = onDismiss;
            foreach (var c in forcedComponents)
            {
                c.SetActive(isForced);
            }

            foreach (var c in normalComponents)
            {
                c.SetActive(!isForced);
            }
            
            messageField.text = message;

            gameObject.SetActive(true);
        }

        public void DismissClicked()
        {
            gameObject.SetActive(false);
            dismissCallback?.Invoke();
        }

        [UsedImplicitly]
        public void QuitClicked()
        {
            Application.Quit();
        }

        [UsedImplicitly]
        public void UpdateClicked()
        {
            StoreLinkDispatcher.OpenPage(StoreLinkDispatcher.BuildLink(validator != null? validator.UpdateIdentifier : Application.identifier));
        }
    }
}
