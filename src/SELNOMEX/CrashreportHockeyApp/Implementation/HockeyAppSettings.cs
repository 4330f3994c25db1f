/*
 * Inspector-editable HockeyApp settings shared by the iOS and Android settings classes. Unity
 * serializes the private fields, and read-only properties expose them to the wrappers. The four
 * feature toggles default to true, so a new asset starts with crash auto-upload, exception
 * logging, user metrics and update alerts enabled. The strings start empty.
 */
using UnityEngine;

namespace SELNOMEX.CrashreportHockeyApp.Implementation
{
    [System.Serializable]
    public class HockeyAppSettings
    {
        public string AppId => appID;
        public string ServerUrl => serverURL;
        public string Secret => secret;
        public bool AutoUploadCrashes => autoUploadCrashes;
        public bool ExceptionLogging => exceptionLogging;
        public bool UserMetrics => userMetrics;
        public bool UpdateAlert => updateAlert;

        [Header("HockeyApp Setup")]
        [SerializeField]
        [Tooltip("The app ID provided by HockeyApp")]
        private string appID;
        
        /// <summary>
        /// Per the tooltip, a blank value means no custom server instance; the wrappers pass it
        /// through unchanged, even when empty.
        /// </summary>
        [SerializeField]
        [Tooltip("If you have your own server instance, please type in its url. Otherwise left it blank")]
        private string serverURL;

        /// <summary>
        /// The tooltip limits this to email-address authentication, which is chosen by the
        /// subclass's authenticator type.
        /// </summary>
        [SerializeField]
        [Tooltip("The secret provided by HockeyApp (only for authentication using email address)")]
        private string secret;
        
        [Header("Crashes & Exceptions")]
        [SerializeField]
        [Tooltip("Defines if the crash reports should be send automatically without asking the user on the next app start")]
        private bool autoUploadCrashes = true;

        [SerializeField]
        [Tooltip("By checking this option you will get more precise information about exceptions in your Unity scripts")]
        private bool exceptionLogging = true;
        
        [Header("Metrics")]
        [SerializeField]
        [Tooltip("Activating this feature will automatically usage data such as daily/monthly unique users and number of sessions per day")]
        private bool userMetrics = true;
        
        [Header("Version Updates")]
        [SerializeField]
        [Tooltip("Check this option if users should be informed about app updates from inside your app")]
        private bool updateAlert = true;
    }
}
