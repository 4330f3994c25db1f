/*
 * Fetches remote configuration and, once the fetch completes or fails, applies the fetched values
 * to each listed config asset, validates it, and raises OnLoadingEnded. Awake subscribes the
 * handlers first, then either fetches at once or waits for initialisation to finish before
 * fetching. HandleFetch and OnDestroy both remove every subscription, so the handler runs at most
 * once per component.
 */
using System.Collections.Generic;
using SELNOMEX.RemoteConfigs.API;
using SELNOMEX.Utils.Configs.API;
using UnityEngine;
using UnityEngine.Events;
using ConfigManager = SELNOMEX.Utils.Configs.API.HConfigs;

namespace Ellavik.Interaction
{
    public class ConfigLoader : MonoBehaviour
    {
        [SerializeField] private List<AbstractConfig> remotesToLoad;

        public UnityEvent OnLoadingEnded;

        //----- Internal -------------------------------------------------------

        private void Awake()
        {
            // Success and failure share one handler, so loading ends and OnLoadingEnded fires
            // whether or not the fetch succeeds.
            HRemoteConfigs.OnFetchComplete += HandleFetch;
            HRemoteConfigs.OnFetchFail += HandleFetch;

            // Subscribing before Fetch means a completion raised during the Fetch call itself is
            // still caught.
            if (!HRemoteConfigs.IsInitialized)
            {
                HRemoteConfigs.OnInitComplete += HRemoteConfigs.Fetch;
            }
            else
            {
                HRemoteConfigs.Fetch();
            }
        }

        private bool IsDisabledInEditor()
        {
            return !ConfigManager.GetConfig<SELNOMEX.RemoteConfigsFirebase.Implementation.FirebaseRemoteConfigsConfig>().EnableInEditor;
        }

        private void HandleFetch()
        {
            // Removing the handlers first, including the deferred Fetch, keeps later fetches from
            // running this loop and OnLoadingEnded again.
            HRemoteConfigs.OnInitComplete -= HRemoteConfigs.Fetch;
            HRemoteConfigs.OnFetchComplete -= HandleFetch;
            HRemoteConfigs.OnFetchFail -= HandleFetch;
            
            foreach (var remote in remotesToLoad)
            {
                AbstractConfig copy = remote;
                HRemoteConfigs.ApplyConfig(ref copy);
                copy.ValidateConfig();
            }
            
            OnLoadingEnded.Invoke();
        }

        private void OnDestroy()
        {
            HRemoteConfigs.OnInitComplete -= HRemoteConfigs.Fetch;
            HRemoteConfigs.OnFetchComplete -= HandleFetch;
            HRemoteConfigs.OnFetchFail -= HandleFetch;
        }
    }
}
