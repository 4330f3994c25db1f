/*
 * Holds the shared MoPub SDK state for all placement providers. It loads MoPubProviderConfig,
 * starts SDK initialization once, sets IsInitialized when the SDK reports completion and passes
 * consent changes to the partner API.
 */
using SELNOMEX.Ads.API;
using SELNOMEX.Utils.Configs.API;
using SELNOMEX.Utils.Extensions;
using UnityEngine;
using UnityEngine.Events;

namespace SELNOMEX.AdsMoPubMediation.Implementation
{
    public class MoPubProvider : IAdProvider
    {
        public event UnityAction OnProviderInitialized;
        public readonly MoPubProviderConfig Config;
        private readonly string logPrefix;

        public string ProviderId => "MoPub";
        public bool IsInitialized { get; private set; }
        private bool isInitializing;

        public MoPubProvider()
        {
            Config = HConfigs.GetConfig<MoPubProviderConfig>();
            logPrefix = GetType().Name;
        }

        /// <summary>
        /// Returns false while a start is pending or done. The handler is attached before
        /// InitializeSdk, so a completion raised during that call is still caught.
        /// </summary>
        public bool Init()
        {
            if (IsInitialized || isInitializing)
            {
                return false;
            }

            isInitializing = true;
            MoPubManager.OnSdkInitializedEvent += OnInitCompleted;
            MoPubAndroid.InitializeSdk(Config.AppId);
            return true;
        }

        /// <summary>
        /// Detaches itself after the first completion, so later SDK init events are not handled.
        /// </summary>
        private void OnInitCompleted(string adUnitId)
        {
            IsInitialized = true;
            isInitializing = false;
            OnProviderInitialized.Dispatch();
            MoPubManager.OnSdkInitializedEvent -= OnInitCompleted;
            Debug.Log($"[{logPrefix}] Initialization completed using ad unit {adUnitId}");
        }

        public void SetConsent(bool consentStatus)
        {
            if (consentStatus)
            {
                MoPubAndroid.PartnerApi.GrantConsent();
                return;
            }

            MoPubAndroid.PartnerApi.RevokeConsent();
        }
    }
}
