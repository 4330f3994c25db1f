/*
 * Hooks MoPub mediation into the HAds facades. Before the first scene loads, AutoInit calls Init
 * if the MoPubProviderConfig asks for it; Init builds one MoPubProvider and its interstitial,
 * rewarded and banner providers, registers each with HAds, and re-raises their initialization and
 * expiry events through static events.
 */
using SELNOMEX.AdsMoPubMediation.Implementation;
using SELNOMEX.Ads.API;
using SELNOMEX.Utils.Configs.API;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Events;

namespace SELNOMEX.AdsMoPubMediation.API
{
    public static class HAdsMoPubMediation
    {
        [PublicAPI]
        public static event UnityAction OnProviderInitialized;
        [PublicAPI]
        public static event UnityAction<IAdCallbackData> OnInterstitialExpired;
        [PublicAPI]
        public static event UnityAction<IAdCallbackData> OnRewardedExpired;

        private static bool isInitialized;

        private static MoPubProvider moPubProvider;

        /// <summary>
        /// Differs from the install flag: true only once the provider itself reports being
        /// initialized, not merely installed.
        /// </summary>
        [PublicAPI]
        public static bool IsProviderInitialized => moPubProvider != null && moPubProvider.IsInitialized;

        [PublicAPI]
        public static void Init()
        {
            // Guards against installing and registering the providers twice.
            if (!isInitialized)
            {
                InstallProvider();
            }
        }

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void AutoInit()
        {
            var config = HConfigs.GetConfig<MoPubProviderConfig>();
            if (config != null && config.AutoInit)
            {
                Init();
            }
        }

        private static void InstallProvider()
        {
            moPubProvider = new MoPubProvider();
            // The lambda reads the static event when it fires, so handlers added after Init still
            // receive it.
            moPubProvider.OnProviderInitialized += () => OnProviderInitialized?.Invoke();

            var interstitialProvider = new MoPubInterstitialProvider(moPubProvider);
            var rewardedProvider = new MoPubRewardedProvider(moPubProvider);

            interstitialProvider.OnInterstitialExpired += data => OnInterstitialExpired?.Invoke(data);
            rewardedProvider.OnRewardedExpired += data => OnRewardedExpired?.Invoke(data);

            HAds.Interstitial.RegisterAdProvider(interstitialProvider);
            HAds.Rewarded.RegisterAdProvider(rewardedProvider);
            HAds.Banner.RegisterAdProvider(new MoPubBannerProvider(moPubProvider));

            isInitialized = true;
        }
    }
}
