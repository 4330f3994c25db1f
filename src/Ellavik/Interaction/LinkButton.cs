/*
 * Opens the serialized URL in the system browser, for wiring to a UI button's click event.
 */
using UnityEngine;

namespace Ellavik.Interaction
{
    public class LinkButton : MonoBehaviour
    {
        [SerializeField] private string redirectUrl;

        public void OpenBrowser()
        {
            Application.OpenURL(redirectUrl);
        }
    }
}
