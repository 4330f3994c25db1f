/*
 * Config asset that compares the installed Android version code with minimum and suggested
 * versions and supplies localised update messages. The checks read the version code once per
 * process through the Android package manager and cache it statically; an installed or configured
 * version of zero counts as satisfied. ValidateConfig rebuilds the language-to-message lookups
 * from the serialized pairs. GetMessage rebuilds them if either is empty, then looks up the
 * current language with en-us as the fallback.
 */
using System;
using System.Collections.Generic;
using Ellavik.i18n;
using SELNOMEX.Utils.Configs.API;
using UnityEngine;

namespace Ellavik.Splash
{
    [CreateAssetMenu(menuName = "Configs/Version Validator")]
    public class VersionValidator : AbstractConfig
    {
        [SerializeField] private int minimumVersion;
        [SerializeField] private int suggestedVersion;
        [SerializeField] private int checkFrequency;
        [SerializeField] private MessagePair[] minimumUpdateMessages;
        [SerializeField] private MessagePair[] suggestedUpdateMessages;
        [SerializeField] private string updateIdentifier;

        private readonly Dictionary<string, string> minimumUpdateMessage = new Dictionary<string, string>();
        private readonly Dictionary<string, string> suggestedUpdateMessage = new Dictionary<string, string>();
        
        /// <summary>
        /// Static, so the version code is shared by all instances and kept for the life of the
        /// process.
        /// </summary>
        private static int? currentVersion;

        public bool HasMinimum => CheckVersion(minimumVersion);
        public bool HasSuggested => CheckVersion(suggestedVersion);
        
        public int CheckFrequency => checkFrequency;

        public string UpdateIdentifier => string.IsNullOrEmpty(updateIdentifier) ? Application.identifier : updateIdentifier;
        
        public override void ValidateConfig()
        {
            minimumUpdateMessage.Clear();
            foreach (var item in minimumUpdateMessages)
            {
                // Add throws on a repeated language, so each language may appear only once per
                // list.
                minimumUpdateMessage.Add(item.Language, item.Message);
            }
            
            suggestedUpdateMessage.Clear();
            foreach (var item in suggestedUpdateMessages)
            {
                suggestedUpdateMessage.Add(item.Language, item.Message);
            }
            
            base.ValidateConfig();
        }

        public string GetMessage(bool isForced)
        {
            // The rebuild covers use before ValidateConfig has run; if a serialized list is itself
            // empty, the rebuild repeats on every call.
            if (minimumUpdateMessage.Count == 0 || suggestedUpdateMessage.Count == 0)
            {
                ValidateConfig();
            }

            var dict = isForced ? minimumUpdateMessage : suggestedUpdateMessage;

            if (!dict.TryGetValue(TranslationManager.CurrentLanguage, out string message))
            {
                // Falls back to en-us; the indexer throws KeyNotFoundException if that entry is
                // missing too.
                return dict["en-us"];
            }

            return message;
        }
        
        private bool CheckVersion(int version)
        {
            if (!currentVersion.HasValue)
            {
                currentVersion = GetCurrentVersion();
            }
            
            // With an installed code of 12, a required 10 passes and a required 15 fails; a
            // required 0 passes whatever the installed code.
            return currentVersion.Value == 0 || version == 0 || currentVersion.Value >= version;
        }

        private int GetCurrentVersion()
        {
            // Gets this app's versionCode from the current activity's PackageManager through
            // Unity's Android Java bridge, so it needs an Android player.
            var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            var activity = player.GetStatic<AndroidJavaObject>("currentActivity");
            var packageManager = activity.Call<AndroidJavaObject>("getPackageManager");
            var packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", Application.identifier, 0);

            return packageInfo.Get<int>("versionCode");
        }
        
        
        [Serializable]
        private class MessagePair
        {
            [SerializeField] private string language;
            [SerializeField] private string message;

            public string Message => message;
            public string Language => language;
        }
    }
}
