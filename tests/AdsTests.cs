/*
 * Drives the ad layer through engine time. The constructor starts a fresh process with the
 * program's resources and screen, initialises MoPub mediation, and shows any interstitial already
 * ready so that one is used up before a test runs. Tests build displayers whose config and
 * blockers are set by field name, call Show, TryShow or Fetch, and step time with Engine.Wait to
 * watch loads, retries, time-outs and cooldowns. MoPubAndroid's FailLoads and LoadSeconds make
 * loads fail or run slow; Dispose puts both back before resetting the engine.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DominoesHost;
using DominoesHost.Scenes;
using Ellavik.Ads;
using Ellavik.Interaction;
using Ellavik.Utils;
using SELNOMEX.Ads.API;
using SELNOMEX.Ads.Implementation;
using SELNOMEX.AdsMoPubMediation.API;
using SELNOMEX.AdsMoPubMediation.Implementation;
using SELNOMEX.Utils.Configs.API;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Dominoes.Tests
{
    /// <summary>The ad layer through the displayers and HAds, on the MoPub stand-in (its SDK stays started across tests).</summary>
    public class AdsTests : IDisposable
    {
        /// <summary>
        /// Placement id the interstitial tests share; the constructor uses up any ad left ready for
        /// it.
        /// </summary>
        private const string Placement = "interstitial";

        public AdsTests()
        {
            NewProcess.Start();
            Engine.ResourcesPath = Program.ResourcesFolder();
            Program.SetScreen(true);
            HAdsMoPubMediation.Init();
            Engine.Wait(0.1f);
            if (HAds.Interstitial.IsReady(Placement))
            {
                HAds.Interstitial.TryShow(Placement);
                Engine.Wait(0.1f);
            }
        }

        public void Dispose()
        {
            MoPubAndroid.FailLoads = false;
            MoPubAndroid.LoadSeconds = 0f;
            Engine.Reset();
        }

        /// <summary>
        /// Sets fields on target from alternating name and value arguments and returns it, so a
        /// component can be created and configured in one expression.
        /// </summary>
        private static T With<T>(T target, params object[] fields)
        {
            Build.Set(target, fields);
            return target;
        }

        private static AdConfig Config(params object[] fields) =>
            With(ScriptableObject.CreateInstance<AdConfig>(), fields);

        /// <summary>
        /// An InterfaceWrapperList for IAdBlocker whose sources list holds the given objects; none
        /// given means no blockers.
        /// </summary>
        private static InterfaceWrapperList Blockers(params UnityEngine.Object[] blockers) =>
            With(new InterfaceWrapperList(typeof(IAdBlocker)), "sources", new List<UnityEngine.Object>(blockers));

        private static InterstitialDisplayer Interstitial(AdConfig config, params UnityEngine.Object[] blockers) =>
            With(new GameObject("Ad").AddComponent<InterstitialDisplayer>(), "config", config, "blockers", Blockers(blockers));

        [Fact]
        public void FailedBannerLoadsAreRetriedThenReported()
        {
            MoPubAndroid.FailLoads = true;
            int failures = 0, finalized = 0;
            UnityAction<IBannerCallbackData> count = _ => failures++;
            HAds.Banner.OnFailed += count;
            var banner = With(new GameObject("Banner").AddComponent<BannerDisplayer>(),
                "config", Config("placementID", "banner", "maxWaitingTime", 3f, "maxFetchRetries", 3, "checkGlobalCounter", false));
            banner.OnFinalized.AddListener(() => finalized++);

            // It must still be waiting at 2.5 s and have finalized by 4.5 s, which brackets the 3
            // s maxWaitingTime.
            banner.Show();
            Engine.Wait(2.5f);
            Assert.Equal(0, finalized);
            Engine.Wait(2f);
            // Removed before the asserts so a failing assert does not leave the handler on
            // HAds.Banner for later tests.
            HAds.Banner.OnFailed -= count;

            Assert.Equal(4, failures);   // the load and MaxFetchRetries retries, a second apart
            Assert.Equal(1, finalized);
            Assert.Equal(0f, BannerDisplayer.CurrentBannerHeight);
        }

        [Fact]
        public void HideTakesDownTheBannerOfTheShownPlacement()
        {
            // A fresh process, so the extra banner placement can be added to the provider config
            // before HAdsMoPubMediation.Init runs again.
            NewProcess.Start();
            Engine.ResourcesPath = Program.ResourcesFolder();
            HConfigs.GetConfig<MoPubProviderConfig>().AdPlacementData.Add(With(new AdPlacementData(),
                "appId", With(new ApplicationIdentifier(), "value", "top-unit"), "placementId", "top", "placementType", PlacementType.Banner));
            HAdsMoPubMediation.Init();
            Engine.Wait(0.1f);

            Assert.True(HAds.Banner.Show("top", BannerPosition.TopCenter));
            Engine.Wait(0.1f);
            Assert.True(MoPubAndroid.IsBannerShown("top-unit"));
            HAds.Banner.Hide();
            Assert.False(MoPubAndroid.IsBannerShown("top-unit"));
        }

        [Fact]
        public void InterstitialIsRefusedWhileSkippedBlockedOrCoolingDownAndShownOnceAllowed()
        {
            // Every source writes into one log; only own has an OnDisplayed listener, so other's
            // shows lack that entry.
            var log = new List<string>();
            Action before = () => log.Add("before"), after = () => log.Add("after");
            Action<string> shown = _ => log.Add("shown");
            InterstitialDisplayer.OnBeforeShow += before;
            InterstitialDisplayer.OnAfterShow += after;
            MoPubManager.OnInterstitialShownEvent += shown;
            var blocker = new GameObject("Popup").AddComponent<VisibilityAdBlocker>();
            blocker.gameObject.SetActive(false);
            var own = Interstitial(Config("placementID", Placement, "skipInitialRequests", 1, "globalDelay", 15f,
                "checkOwnCounter", true, "ownDelay", 40f), blocker);
            var other = Interstitial(Config("placementID", Placement, "globalDelay", 15f));
            own.OnDisplayed.AddListener(p => log.Add("displayed " + p));
            // Runs one request, waits 0.5 s and returns what was logged, joined by commas; "done"
            // alone means the request was refused yet its callback still ran.
            string Request(InterstitialDisplayer displayer)
            {
                log.Clear();
                displayer.TryShow(() => log.Add("done"));
                Engine.Wait(0.5f);
                return string.Join(",", log);
            }

            Assert.Equal("done", Request(own));                 // skipped first request
            Engine.Wait(40f);                                   // both delays count from the start too
            blocker.gameObject.SetActive(true);
            Assert.Equal("done", Request(own));                 // popup open
            blocker.gameObject.SetActive(false);
            // Expected order: OnBeforeShow, own's OnDisplayed with the provider name, the SDK
            // shown event, the completion callback, then OnAfterShow.
            Assert.Equal("before,displayed MoPub,shown,done,after", Request(own));
            Assert.Equal("done", Request(other));               // global cooldown after own's ad
            Engine.Wait(15f);
            Assert.Equal("before,shown,done,after", Request(other));
            Engine.Wait(15f);
            Assert.Equal("done", Request(own));                 // global passed, own 40 s not yet
            // From own's show at t = 0: other refused at 0.5, shown at 16, own refused at 31.5
            // (15.5 s since other, under 40 since own); after this wait own asks at 42.
            Engine.Wait(10f);
            Assert.StartsWith("before,displayed MoPub,shown", Request(own));

            // These are static events; handlers left on them would keep logging in later tests.
            InterstitialDisplayer.OnBeforeShow -= before;
            InterstitialDisplayer.OnAfterShow -= after;
            MoPubManager.OnInterstitialShownEvent -= shown;
        }

        [Fact]
        public void WithNoAdReadyTheInterstitialFetchesAndWaitsUpToMaxWaitingTime()
        {
            int finalized = 0, completed = 0;
            var ad = Interstitial(Config("placementID", Placement, "maxWaitingTime", 3f, "checkGlobalCounter", false));
            ad.OnFinalized.AddListener(() => finalized++);
            ad.OnCompleted.AddListener(_ => completed++);

            // A 1 s load finishes inside the 3 s wait, so the ad is shown as soon as it arrives.
            MoPubAndroid.LoadSeconds = 1f;
            ad.Show();
            Engine.Wait(1.5f);
            Assert.Equal((1, 1), (finalized, completed));       // loaded after 1 s, shown at once
            Engine.Wait(2f);

            // A 5 s load outlasts the 3 s wait: finalized stays 1 at 2.9 s and becomes 2 by 3.1 s
            // with no second completion.
            MoPubAndroid.LoadSeconds = 5f;
            ad.Show();
            Engine.Wait(2.9f);
            Assert.Equal(1, finalized);
            Engine.Wait(0.2f);
            Assert.Equal((2, 1), (finalized, completed));       // gave up at 3 s, nothing shown
            // By 5.6 s the 5 s load has finished although no request waits for it any more.
            Engine.Wait(2.5f);
            Assert.True(HAds.Interstitial.IsReady(Placement));  // the late load stays for the next request
        }

        [Fact]
        public void FailedFetchesAreRetriedUpToMaxFetchRetries()
        {
            MoPubAndroid.FailLoads = true;
            int failures = 0;
            UnityAction<IAdCallbackData> count = d => failures += d.Result == AdResult.Failed ? 1 : 0;
            HAds.Interstitial.OnFetched += count;

            Interstitial(Config("placementID", Placement, "maxFetchRetries", 2)).Fetch();
            Engine.Wait(1f);
            HAds.Interstitial.OnFetched -= count;

            // The first fetch plus two retries, all within one second.
            Assert.Equal(3, failures);
        }

        [Fact]
        public void PersonalisedAdsToggleReachesTheProviderAndIsKept()
        {
            var toggle = new GameObject("PersonalisedAds").AddComponent<Toggle>();
            // A new Toggle starts off, so isOn being true here was set by the mediator from the
            // current consent.
            toggle.gameObject.AddComponent<AdConsentMediator>();
            Assert.True(toggle.isOn);
            Assert.True(MoPubAndroid.ConsentGranted);

            toggle.isOn = false;
            Assert.False(MoPubAndroid.ConsentGranted);
            var again = new GameObject("PersonalisedAds").AddComponent<Toggle>();
            // Set on before its mediator is added, the new toggle is turned back off: the refusal
            // was kept, not read from the toggle.
            again.isOn = true;
            again.gameObject.AddComponent<AdConsentMediator>();
            Assert.False(again.isOn);
        }

        [Fact]
        public void ProviderInitializedReachesHandlersAddedAfterInit()
        {
            NewProcess.Start();
            Engine.ResourcesPath = Program.ResourcesFolder();
            HAdsMoPubMediation.Init();
            bool initialized = false;
            // Subscribed only after Init returned; the notice must still arrive within the next
            // 0.1 s.
            HAdsMoPubMediation.OnProviderInitialized += () => initialized = true;
            Engine.Wait(0.1f);
            Assert.True(initialized);
        }

        [Fact]
        public void FacadesAnswerFalseWithoutProviderAndRelayItOnceRegistered()
        {
            // Facades built over an AdsService with no provider answer false or null rather than
            // throwing.
            var service = new AdsService();
            var banner = new HBanner(service);
            var interstitial = new HInterstitial(service);
            Assert.False(banner.Show("banner", BannerPosition.BottomCenter));
            Assert.False(interstitial.IsReady(Placement));
            Assert.False(interstitial.TryShow(Placement));
            Assert.Null(interstitial.GetAdProviderName());

            // Consent given before any provider exists must reach the provider on registration,
            // which also calls its Init once.
            service.SetConsent(false);
            var provider = new FakeBanner();
            banner.RegisterAdProvider(provider);
            float height = 0;
            banner.OnShown += d => height = d.Height;
            Assert.True(banner.Show("banner", BannerPosition.TopCenter));
            provider.RaiseShown(90f);
            Assert.Equal((1, false, 90f), (provider.Inits, provider.Consent, height));
            service.SetConsent(true);
            Assert.True(provider.Consent);
        }

        /// <summary>
        /// Counts Init calls, keeps the last consent and raises OnBannerShown on demand with a
        /// chosen height; Show always succeeds.
        /// </summary>
        private class FakeBanner : IBannerAdProvider
        {
            public int Inits;
            public bool Consent = true;
            public event UnityAction<IBannerCallbackData> OnBannerShown;
            public event UnityAction<IBannerCallbackData> OnBannerFailed;
            public event UnityAction<IBannerCallbackData> OnBannerClicked;
            public string ProviderId => "Fake";
            public bool IsInitialized => Inits > 0;
            /// <summary>
            /// The count is at least 1 after the increment, so Init always reports success.
            /// </summary>
            public bool Init() => ++Inits > 0;
            public void SetConsent(bool consentStatus) => Consent = consentStatus;
            public bool Show(string placementId, BannerPosition position) => true;
            public void Hide() { }
            public void RaiseShown(float h) => OnBannerShown?.Invoke(new BannerCallbackData(ProviderId, "banner", h));
        }
    }
}
