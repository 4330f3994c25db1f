/*
 * Android settings that add an authenticator type. PackageId ignores any serialized data and
 * returns Application.identifier, so it always matches the built app's identifier.
 */
using UnityEngine;

namespace SELNOMEX.CrashreportHockeyApp.Implementation
{
    [System.Serializable]
    public class HockeyAppSettingsAndroid : HockeyAppSettings
    {
        public HockeyAppAndroid.AuthenticatorType AuthenticatorType => authenticatorType;

        public string PackageId => Application.identifier;
        
        [Header("Authentication")]
        [SerializeField]
        [Tooltip("An authentication type. By default Anonymous will be used")]
        private HockeyAppAndroid.AuthenticatorType authenticatorType;
    }
}
