/*
 * iOS settings that add an authenticator type and the photo-library usage text. The wrapper copies
 * only the authenticator type. The usage text is exposed as NSPhotoLibraryUsageDescription and
 * defaults to a non-empty sentence, because the tooltip warns that apps lacking it are rejected.
 */
using UnityEngine;

namespace SELNOMEX.CrashreportHockeyApp.Implementation
{
    [System.Serializable]
    public class HockeyAppSettingsIos : HockeyAppSettings
    {
        public HockeyAppIOS.AuthenticatorType AuthenticatorType => authenticatorType;
        public string NSPhotoLibraryUsageDescription => photoLibraryUsageDescription;

        [Header("Authentication")]
        [SerializeField]
        [Tooltip("An authentication type. By default Anonymous will be used")]
        private HockeyAppIOS.AuthenticatorType authenticatorType;
        
        [Space(10)]
        [SerializeField]
        [Tooltip("The app without the NSPhotoLibraryUsageDescription will be rejected during review even if you don't use the Feedback feature.")]
        private string photoLibraryUsageDescription = "We need access to your photos to attach screenshots to your feedback.";
    }
}
