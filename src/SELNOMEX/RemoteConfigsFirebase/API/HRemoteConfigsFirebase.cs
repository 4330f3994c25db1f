/*
 * Registers the Firebase remote-configs service with HRemoteConfigs. This happens either from
 * AutoInit after the first scene loads, when the config's AutoInit is set, or from a manual Init
 * call. Init returns without registering when no FirebaseRemoteConfigsConfig exists, or when
 * running in the editor with EnableInEditor off.
 */
using SELNOMEX.RemoteConfigs.API;
using SELNOMEX.RemoteConfigsFirebase.Implementation;
using SELNOMEX.Utils.Configs.API;
using JetBrains.Annotations;
using UnityEngine;

namespace SELNOMEX.RemoteConfigsFirebase.API
{
    public static class HRemoteConfigsFirebase
    {
        private static FirebaseRemoteConfigsConfig config;

        private static FirebaseRemoteConfigsConfig Config
        {
            get
            {
                // A found config is cached. While none exists, each access asks HConfigs again and
                // returns null.
                if (config == null && HConfigs.HasConfig<FirebaseRemoteConfigsConfig>())
                {
                    config = HConfigs.GetConfig<FirebaseRemoteConfigsConfig>();
                }

                return config;
            }
        }

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
        private static void AutoInit()
        {
            if (Config != null && Config.AutoInit)
            {
                Init();
            }
        }

        /// <summary>
        /// Recommended to use auto init and not do it manually
        /// Registers the Firebase remote configs service
        /// </summary>
        [PublicAPI]
        public static void Init()
        {
            if(Config == null)
                return;
            
            if(Application.isEditor && !Config.EnableInEditor)
                return;
            
            // Init keeps no flag of its own, so each call that passes the checks registers a new
            // service instance.
            HRemoteConfigs.RegisterService(new FirebaseRemoteConfigsService());
        }
    }
}
