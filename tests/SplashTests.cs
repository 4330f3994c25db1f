/*
 * Launches the full host with its shipped resources and checks the splash flow: the consent
 * window, language switching, a legacy consent key, locales that skip consent, forced and
 * suggested updates, and the splash ad. Launch restarts the process and program, then sets the
 * prefs a test needs before any frame runs, so the splash reads them on its first frame. Tests
 * then advance engine time and inspect live or named objects, and most assert whether the game
 * screen is reached. The constructor and Dispose reset the same process, locale and version-code
 * state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DominoesHost;
using Dominoes.UI;
using Ellavik.i18n;
using Ellavik.Interaction.PlayerPrefStorageSys.DefaultsManagement;
using Ellavik.Utils;
using Ellavik.Splash;
using TMPro;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Dominoes.Tests
{
    /// <summary>The Splash scene as the host builds it, with the shipped data (src/Resources).</summary>
    public class SplashTests : IDisposable
    {
        /// <summary>
        /// Calls Dispose so setup and teardown reset the same state.
        /// </summary>
        public SplashTests() => Dispose();

        public void Dispose()
        {
            NewProcess.Start();
            Program.Locale = null;
            Program.VersionCode = 3;
        }

        /// <summary>
        /// Whole seconds from a fixed start to now, the unit that SplashAdTimestamp is stored in.
        /// </summary>
        private static int Now => (int)(DateTime.Now - new DateTime(2019, 1, 1)).TotalSeconds;

        /// <summary>Starts as the host does; prefs are set before the first frame. Consent given and a recent splash ad unless said otherwise.</summary>
        private static void Launch(bool consent = true, int skipped = 0)
        {
            NewProcess.Start();
            Program.Start(Program.ResourcesFolder(), null);
            if (consent)
            {
                PlayerPrefs.SetInt("GDPR_accepted", 1);
                // A fresh timestamp keeps the splash ad inside its threshold, so launches with
                // consent do not stop for an ad.
                PlayerPrefs.SetInt("SplashAdTimestamp", Now);
            }
            PlayerPrefs.SetInt("UpdateSkipped", skipped);
        }

        private static bool Shown<T>() => Live.Find<T>().Any();
        private static bool InGame => Shown<MainScreen>() && !Shown<SplashScreen>();
        /// <summary>
        /// Searches inactive children too, so hidden buttons can still be found; First throws when
        /// no object has the name.
        /// </summary>
        private static GameObject Named(string name) => Engine.Roots.SelectMany(r => r.GetComponentsInChildren<Transform>(true)).First(t => t.name == name).gameObject;
        private static string Label(string button) => Named(button).GetComponentInChildren<TMP_Text>().text;

        [Fact]
        public void FirstStartAsksConsentThenAcceptLoadsGameplay()
        {
            Launch(consent: false);
            // The consent window is not up at 0.3 s, but it is by 1 s.
            Engine.Wait(0.3f);
            Assert.False(Shown<Ellavik.Interaction.GDPR.TermsAndConditionsWindow>());
            Engine.Wait(0.7f);
            Assert.Equal("Before you play: ads and privacy", Live.Find<TMP_Text>().First(t => t.name == "Title").text);
            Assert.Equal("More info", Label("MoreInfo"));
            // Invoking onClick presses the button without input events; More info opens the
            // details and relabels the button.
            Named("MoreInfo").GetComponent<Button>().onClick.Invoke();
            Assert.True(Named("Details").activeSelf);
            Assert.Equal("Less info", Label("MoreInfo"));

            Named("Accept").GetComponent<Button>().onClick.Invoke();
            Engine.Wait(1.5f);
            Assert.True(InGame);
            Assert.Equal(1, PlayerPrefs.GetInt("GDPR_accepted"));
        }

        [Fact]
        public void LanguageFollowsSettingsWithEnglishFallback()
        {
            Launch(consent: false);
            Engine.Wait(1f);
            int changes = 0;
            Action count = () => changes++;
            TranslationManager.OnLanguageChanged += count;
            try
            {
                TranslationManager.CurrentLanguage = "de-de";
                // Setting the same language twice raises OnLanguageChanged only once.
                TranslationManager.CurrentLanguage = "de-de";
                Assert.Equal(1, changes);
                Assert.Equal(1, TranslationManager.GetLanguageIndex());
                Assert.Equal("Mehr erfahren", Label("MoreInfo"));

                // A language without texts falls back to English; an unknown key shows itself.
                TranslationManager.CurrentLanguage = "fr-fr";
                Assert.Equal("More info", Label("MoreInfo"));
                // The index reports English, 0, after the fallback.
                Assert.Equal(0, TranslationManager.GetLanguageIndex());
                Assert.Equal("no_such_key", TranslationManager.GetText("no_such_key"));
            }
            finally
            {
                TranslationManager.OnLanguageChanged -= count;
            }

            Named("Accept").GetComponent<Button>().onClick.Invoke();
            Engine.Wait(1.5f);
            // Opens the in-game settings panel so the Language dropdown is live; indexes 1 and 0
            // pick German and English.
            Named("SettingsPanel").SetActive(true);
            Engine.Wait(0.1f);
            var dropdown = Named("Language").GetComponent<Dropdown>();
            dropdown.value = 1;
            Assert.Equal("de-de", TranslationManager.CurrentLanguage);
            Assert.Equal("Ziehen", DominoesHost.Scenes.Build.Str("mode_draw").Data);
            dropdown.value = 0;
            Assert.Equal("en-us", TranslationManager.CurrentLanguage);
        }

        [Fact]
        public void LegacyConsentKeyIsMovedAndHonoured()
        {
            Launch(consent: false);
            // The legacy key is set after Launch but before any frame; startup is expected to move
            // it to GDPR_accepted and delete the old key.
            PlayerPrefs.SetInt("HFramework.Privacy.GDPRConsent", 1);
            PlayerPrefs.SetInt("SplashAdTimestamp", Now);
            Engine.Wait(1.5f);
            Assert.True(InGame);
            Assert.False(PlayerPrefs.HasKey("HFramework.Privacy.GDPRConsent"));
            Assert.Equal(1, PlayerPrefs.GetInt("GDPR_accepted"));
        }

        [Fact]
        public void ListedLocaleSkipsConsent()
        {
            // pt_BR is expected to be among the locales that need no consent window.
            Program.Locale = "pt_BR";
            Launch(consent: false);
            PlayerPrefs.SetInt("SplashAdTimestamp", Now);
            Engine.Wait(1.5f);
            Assert.True(InGame);
        }

        [Fact]
        public void ForcedUpdateStops()
        {
            // With version code 1 the update popup blocks: after 10 s the game is still not shown,
            // and Quit is the only choice.
            Program.VersionCode = 1;
            Launch();
            Engine.Wait(10f);
            Assert.False(Shown<MainScreen>());
            Assert.True(Named("Quit").activeSelf);
            Assert.False(Named("Later").activeSelf);
            Assert.StartsWith("This version of Dominoes is no longer supported", Named("Message").GetComponent<TMP_Text>().text);
        }

        [Fact]
        public void SuggestedUpdateShowsEveryCheckFrequencyLaunches()
        {
            // Version 2 gets a suggested update: it shows with the counter at 0, and Later lets
            // the game load and raises the counter to 1.
            Program.VersionCode = 2;
            Launch(skipped: 0);
            Engine.Wait(1.5f);
            Assert.False(InGame);
            Named("Later").GetComponent<Button>().onClick.Invoke();
            Engine.Wait(1.5f);
            Assert.True(InGame);
            Assert.Equal(1, PlayerPrefs.GetInt("UpdateSkipped"));

            // CheckFrequency 3: launches with the counter at 1 and 2 go straight through.
            Launch(skipped: 2);
            Engine.Wait(1.5f);
            Assert.True(InGame);
            Assert.Equal(3, PlayerPrefs.GetInt("UpdateSkipped"));

            // At 3 the popup shows again and the counter goes back to 0.
            Launch(skipped: 3);
            Engine.Wait(1.5f);
            Assert.True(Shown<UpdatePopup>());
            Assert.Equal(0, PlayerPrefs.GetInt("UpdateSkipped"));
        }

        [Fact]
        public void SplashAdShowsFromTheSecondStartAndNotAgainWithinTheThreshold()
        {
            // One prefs file is shared by the three starts, and no consent is set, so the first
            // start needs Accept.
            var prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            var shown = new List<string>();
            void Start()
            {
                NewProcess.Start();
                Program.Start(Program.ResourcesFolder(), prefs);
                // Records the unit name of each shown interstitial.
                MoPubManager.OnInterstitialShownEvent += shown.Add;
                Engine.Wait(1.5f);
            }

            Start();
            Named("Accept").GetComponent<Button>().onClick.Invoke();
            Engine.Wait(1.5f);
            Assert.True(InGame);
            // The first start shows no ad and leaves no timestamp.
            Assert.False(PlayerPrefs.HasKey("SplashAdTimestamp"));

            Start();
            Assert.True(InGame);
            // The second start shows the splash ad once and stamps the time within the last 5 s.
            Assert.Equal(new[] { "dominoes-splash-unit" }, shown);
            Assert.InRange(PlayerPrefs.GetInt("SplashAdTimestamp"), Now - 5, Now);

            Start();
            Assert.True(InGame);
            // The third start falls within the threshold of that stamp, so the list still holds
            // one entry.
            Assert.Single(shown);
            File.Delete(prefs);
        }
    }
}
