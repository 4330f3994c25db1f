/*
 * Builds a store page URL for the running platform and opens it. On Android the app's own
 * identifier fills the Android template, and on iOS the serialized iOS app ID fills the iOS
 * template. On every other platform the link is empty, and OpenPage logs an error instead of
 * opening it.
 */
using UnityEngine;

namespace Ellavik.Interaction
{
    public class StoreLinkDispatcher : MonoBehaviour
    {
        private const string ANDROID_LINK_TEMPLATE = "https://play.google.com/store/apps/details?id={0}";
        private const string IOS_LINK_TEMPLATE = "https://itunes.apple.com/us/app/id{0}";
        
        [SerializeField] private string iOSAppID;

        public void OpenRatingPage()
        {
            OpenPage(BuildLink());
        }

        public static void OpenPage(string link)
        {
            if (string.IsNullOrEmpty(link))
            {
                Debug.LogError("[StoreLinkDispatcher] Link is null or empty!");
                return;
            }
            
            Application.OpenURL(link);
        }

        /// <summary>
        /// Lets callers supply a different identifier; the platform still picks the template, so
        /// the same identifier gives different links on Android and iOS and an empty string
        /// elsewhere.
        /// </summary>
        public static string BuildLink(string identifier)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                return string.Format(ANDROID_LINK_TEMPLATE, identifier);
            }

            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return string.Format(IOS_LINK_TEMPLATE, identifier);
            }

            return string.Empty;
        }

        private string BuildLink()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                return BuildLink(Application.identifier);
            }

            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return BuildLink(iOSAppID);
            }

            return string.Empty;
        }
    }
}
