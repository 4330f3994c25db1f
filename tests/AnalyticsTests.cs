/*
 * Checks that analytics events, consent and remote config reach the SDKs; each test starts a fresh
 * process, and Dispose clears the remote-config values file and resets the engine. One test runs
 * the whole program and accepts consent through Commands; the others build a model or Firebase
 * service directly and pump frames with FramesUntil until its asynchronous init, fetch or failure
 * completes. Results are read from what the SDK classes recorded: logged events, sent events and
 * crash reports.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AppsFlyerSDK;
using DominoesHost;
using DominoesHost.Scenes;
using Ellavik.Analytics;
using Ellavik.Splash;
using Firebase.Analytics;
using Firebase.RemoteConfig;
using SELNOMEX.Analytics.API;
using SELNOMEX.Analytics.Implementation;
using SELNOMEX.AnalyticsFirebase.Implementation;
using SELNOMEX.InitFirebase.API;
using SELNOMEX.RemoteConfigsFirebase.Implementation;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Dominoes.Tests
{
    public class AnalyticsTests : IDisposable
    {
        public AnalyticsTests()
        {
            NewProcess.Start();
            Engine.ResourcesPath = Program.ResourcesFolder();
        }

        public void Dispose()
        {
            FirebaseRemoteConfig.ValuesFile = null;
            Engine.Reset();
        }

        /// <summary>
        /// Steps up to 600 frames until done holds, then asserts it, so a step that never completes
        /// fails the test instead of hanging it.
        /// </summary>
        private static void FramesUntil(Func<bool> done)
        {
            for (int i = 0; i < 600 && !done(); i++) Engine.Frame();
            Assert.True(done());
        }

        [Fact]
        public void ConsentAndEventsReachHbiFirebaseAndAppsFlyerAndCrashReportsCarryTheHbiId()
        {
            Program.Start(Program.ResourcesFolder(), null);
            var commands = new Commands(TextWriter.Null);
            commands.Settle(1f);
            // Accepting consent must allow sensitive data in HBI and leave AppsFlyer not
            // anonymised.
            commands.Run("click accept");

            var plugin = (SELNOMEXAnalytics)Ellavik.Analytics.Analytics.Plugin;
            Assert.True(plugin.HBI.SensitiveDataAllowed);
            Assert.False(AppsFlyer.IsAnonymized);

            // One event must reach all three services, and the int score keeps its value and type
            // in HBI's record.
            plugin.LogUnityInducedEvent(new Dictionary<string, object> { { "name", "round_won" }, { "score", 15 } });
            Assert.Equal(15, plugin.HBI.Events.Last()["score"]);
            Assert.Equal("round_won", FirebaseAnalytics.LoggedEvents.Last().Name);
            Assert.Equal("round_won", AppsFlyer.SentEvents.Last().Key);

            // A logged error must produce a crash report that names the HBI user id and carries
            // the message.
            Debug.LogError("board lost");
            Assert.Contains("HBI ID: " + plugin.UserID, HockeyAppAndroid.Reports.Last());
            Assert.Contains("board lost", HockeyAppAndroid.Reports.Last());
        }

        [Fact]
        public void AServiceRegisteredTwiceIsInitialisedOnceAndNamesSelectServices()
        {
            var model = new AnalyticsModel();
            var service = new CountingService();

            Assert.True(model.TryRegisterService(service));
            // Refused because the Name "counting" is already taken, though it is another instance.
            Assert.False(model.TryRegisterService(new CountingService()));
            // Names select services: "other" matches none, so this consent is not delivered, while
            // an empty list reaches the registered service, hence the single false.
            model.SetConsent(true, new[] { "other" });
            model.SetConsent(false, new string[0]);

            Assert.Equal(1, service.Inits);
            Assert.Equal(new[] { false }, service.Consents);
        }

        [Fact]
        public void FirebaseGetsAtMostTwentyFiveParametersKeepingProtectedOnes()
        {
            var service = new FirebaseAnalyticsService();
            service.Init();
            FramesUntil(() => HInitFirebase.IsInitialized);

            var big = new SELNOMEX.Analytics.API.AnalyticsEvent("big");
            big.EventData["name"] = "big";
            // EventData holds 30 entries: name, p1 to p26, st1, value and cents.
            for (int i = 1; i <= 26; i++) big.EventData["p" + i] = i;
            big.EventData["st1"] = "a";
            big.EventData["value"] = 2.5;
            big.EventData["cents"] = 199;
            service.LogEvent(big);

            // 25 sent: the four protected ones plus 21 others, p21 included and p22 not.
            var names = FirebaseAnalytics.LoggedEvents.Last().Parameters.Select(p => p.Name).ToList();
            Assert.Equal(25, names.Count);
            Assert.Contains("p21", names);
            Assert.DoesNotContain("p22", names);
            Assert.Subset(names.ToHashSet(), new HashSet<string> { "name", "st1", "value", "cents" });
            // The cut is made on what is sent; the event keeps all 30 entries.
            Assert.Equal(30, big.EventData.Count);
        }

        [Fact]
        public void FirebaseLogsAnEventWithANullValue()
        {
            var service = new FirebaseAnalyticsService();
            service.Init();
            FramesUntil(() => HInitFirebase.IsInitialized);

            var e = new SELNOMEX.Analytics.API.AnalyticsEvent("round_won");
            e.EventData["score"] = 15;
            e.EventData["mode"] = null;
            // A null value must not stop the event from being logged.
            service.LogEvent(e);

            Assert.Equal("round_won", FirebaseAnalytics.LoggedEvents.Last().Name);
        }

        [Fact]
        public void RemoteValuesOverwriteAConfigAndAreCachedUntilTheyExpire()
        {
            string file = Path.GetTempFileName();
            // The values file sets showSplashAd under the key SplashAdConfig, matched by the asset
            // name set below.
            File.WriteAllText(file, "{ \"SplashAdConfig\": { \"showSplashAd\": true } }");
            FirebaseRemoteConfig.ValuesFile = file;
            var service = new FirebaseRemoteConfigsService();
            FramesUntil(() => service.IsInitialized);
            int fetched = 0;
            service.OnFetchComplete += () => fetched++;
            var config = ScriptableObject.CreateInstance<SplashAdConfig>();
            config.name = "SplashAdConfig";

            service.Fetch();
            FramesUntil(() => fetched == 1);
            service.ApplyConfig(ref config);
            Assert.True(config.ShowSplashAd);

            // With the values cached, this fetch completes at once, without frames, and the JSON
            // still holds the old true.
            File.WriteAllText(file, "{ \"SplashAdConfig\": { \"showSplashAd\": false } }");
            service.Fetch();
            Assert.Equal(2, fetched);
            Assert.Contains("true", service.GetConfigJSON("SplashAdConfig"));

            // A single frame of 3601 s lets the cached values expire, so the next fetch reads the
            // changed file.
            Engine.Frame(3601f);
            service.Fetch();
            FramesUntil(() => fetched == 3);
            service.ApplyConfig(ref config);
            Assert.False(config.ShowSplashAd);
            File.Delete(file);
        }

        [Fact]
        public void AFailedFetchIsReportedAndLeavesConfigsAsTheyAre()
        {
            FirebaseRemoteConfig.ValuesFile = Path.Combine(Path.GetTempPath(), "no-such-remote-config.json");
            var service = new FirebaseRemoteConfigsService();
            FramesUntil(() => service.IsInitialized);
            bool failed = false;
            service.OnFetchFailed += () => failed = true;

            service.Fetch();
            FramesUntil(() => failed);
            Assert.Null(service.GetConfigJSON("SplashAdConfig"));
        }

        /// <summary>
        /// Counts Init calls and records each consent it receives; its fixed Name makes any two
        /// instances duplicates.
        /// </summary>
        private class CountingService : IAnalyticsService
        {
            public int Inits;
            public readonly List<bool> Consents = new List<bool>();
            public string Name => "counting";
            public void Init() => Inits++;
            public void LogEvent(SELNOMEX.Analytics.API.AnalyticsEvent analyticsEvent) { }
            public void LogMonetizationEvent(AnalyticsMonetizationEvent monetizationEvent) { }
            public void SetConsent(bool consentStatus) => Consents.Add(consentStatus);
        }
    }
}
