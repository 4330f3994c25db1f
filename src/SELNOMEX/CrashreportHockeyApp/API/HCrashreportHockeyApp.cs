/*
 * Starts HockeyApp crash reporting on iOS or Android by creating a GameObject that carries the
 * platform wrapper component. That component's Awake then copies its settings from
 * HockeyAppConfig. AutoInit runs after the first scene loads and calls Init only when that config
 * exists with AutoInit set. A static flag turns repeat Init calls into a logged warning.
 */
using SELNOMEX.CrashreportHockeyApp.Implementation;
using SELNOMEX.Utils.Configs.API;
using JetBrains.Annotations;
using UnityEngine;

namespace SELNOMEX.CrashreportHockeyApp.API
{
    public static class HCrashreportHockeyApp
    {
        private const string GO_NAME = "HockeyApp";
        private static string logPrefix = "HCrashreportHockeyApp";

        /// <summary>
        /// This is set only on a supported platform, so on other platforms every Init call logs the
        /// unsupported-platform warning again.
        /// </summary>
        private static bool isInitialized;

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
        private static void AutoInit()
        {
            if (HConfigs.HasConfig<HockeyAppConfig>() && HConfigs.GetConfig<HockeyAppConfig>().AutoInit)
            {
                Init();
            }
        }

        /// <summary>
        /// Recommended to use auto init and not do it manually
        /// Initializes HockeyApp (if not already initialized).
        /// Before initialization, please ensure that you have added all mandatory data <see cref="Implementation.HockeyAppConfig"/>
        /// </summary>
        [PublicAPI]
        public static void Init()
        {
            if (isInitialized)
            {
                Debug.LogWarning("[" + logPrefix + "] HockeyApp already initialized");
                return;
            }

            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    // AddComponent on this new active object runs the wrapper's Awake at once.
                    // That Awake reads HockeyAppConfig, so the config must also be present when
                    // Init is called by hand.
                    GameObject iosObject = new GameObject(GO_NAME);
                    iosObject.AddComponent<HockeyAppIOSWrapper>();
                    isInitialized = true;
                    break;
                case RuntimePlatform.Android:
                    GameObject androidObject = new GameObject(GO_NAME);
                    androidObject.AddComponent<HockeyAppAndroidWrapper>();
                    isInitialized = true;
                    break;
                default:
                    Debug.LogWarning("[" + logPrefix + "] HockeyApp is not implemented for current platform");
                    break;
            }
        }
    }
}
