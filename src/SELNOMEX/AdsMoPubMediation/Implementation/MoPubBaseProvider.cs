/*
 * Shares setup and lookups among the banner, interstitial and rewarded providers, each a view of
 * one MoPubProvider and its config limited to one placement type. Init runs once per instance. It
 * starts the shared SDK initialization, hands the subclass's ad unit ids to the plugin and then
 * subscribes the subclass's callbacks. The finalizer removes those subscriptions.
 */
using System;
using System.Linq;
using SELNOMEX.Ads.API;
using SELNOMEX.Ads.Implementation;
using UnityEngine;

namespace SELNOMEX.AdsMoPubMediation.Implementation
{
    public abstract class MoPubBaseProvider : IAdProvider
    {
        protected abstract PlacementType PlacementType { get; }
        public string ProviderId => baseProvider.ProviderId;
        public bool IsInitialized { get; private set; }

        protected bool IsSdkInitialized => baseProvider.IsInitialized;

        protected readonly MoPubProviderConfig config;

        protected readonly string logPrefix;
        private readonly MoPubProvider baseProvider;

        protected MoPubBaseProvider(MoPubProvider baseProvider)
        {
            config = baseProvider.Config;
            logPrefix = GetType().Name;

            this.baseProvider = baseProvider;
        }

        /// <summary>
        /// Returns false on repeat calls. IsInitialized turns true as soon as this returns, before
        /// the SDK reports completion, which is why the show and fetch paths also test
        /// IsSdkInitialized.
        /// </summary>
        public bool Init()
        {
            if (IsInitialized)
            {
                return false;
            }

            baseProvider.Init();
            LoadAdUnits();
            SubscribeEvents();

            IsInitialized = true;
            return true;
        }

        public void SetConsent(bool consentStatus)
        {
            baseProvider.SetConsent(consentStatus);
        }

        #region Helpers

        protected bool IsCorrectType(PlacementType placementType)
        {
            bool result = PlacementType == placementType;
            if (!result)
            {
                Debug.Log($"[{logPrefix}] Wrong placement type. Given: {placementType}, expected: {PlacementType}");
            }

            return result;
        }

        /// <summary>
        /// First placement whose AppId equals the ad unit id, or null when none matches.
        /// </summary>
        protected string GetPlacementId(string adUnitId)
        {
            return config.AdPlacementData.Where(x => x.AppId.Equals(adUnitId)).Select(x => x.PlacementId)
                .FirstOrDefault();
        }

        protected string[] GetAdUnitIds()
        {
            return config.AdPlacementData.Where(x => x.PlacementType == PlacementType).Select(data => data.AppId)
                .ToArray();
        }

        #endregion

        protected abstract void SubscribeEvents();
        protected abstract void UnsubscribeEvents();
        protected abstract void LoadAdUnits();

        ~MoPubBaseProvider()
        {
            UnsubscribeEvents();
        }
    }
}
