/*
 * Drives the game host through its engine to check settings controls, colour schemes, the rate-us
 * prompt, back-key handling and queued notifications. Some tests run the whole program through
 * typed commands and a printed screen, and others build components by hand and set their private
 * fields. The constructor gives each test a fresh process with console logging off and the
 * defaults asset loaded, and Dispose resets the engine afterwards. WaitFor advances frames until a
 * condition holds, and Start and Run wrap the consent-then-main-screen startup and the
 * run-commands-then-print-screen pattern.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DominoesHost;
using Ellavik.Interaction;
using Ellavik.Interaction.BackButton;
using Ellavik.Interaction.PlayerPrefStorageSys;
using Ellavik.Interaction.PlayerPrefStorageSys.UI;
using Ellavik.Rater;
using Ellavik.UUI.Colors;
using FennoVo.InGameNotificationSystem;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using static DominoesHost.Scenes.Build;

namespace Dominoes.Tests
{
    /// <summary>Settings kept in prefs, colour schemes, rate-us, back key and notifications.</summary>
    public class SettingsTests : IDisposable
    {
        public SettingsTests()
        {
            NewProcess.Start();
            Engine.LogToConsole = false;
            Engine.ResourcesPath = Program.ResourcesFolder();
            // Loads the defaults asset before any test builds preference controls, so tests can
            // expect DefaultsStorage values such as the Difficulty default; the returned object is
            // dropped because only the load matters.
            Resources.Load<Ellavik.Interaction.PlayerPrefStorageSys.DefaultsManagement.DefaultsStorage>("DefaultsStorage");
        }

        public void Dispose()
        {
            Engine.Reset();
            Engine.LogToConsole = true;
        }

        /// <summary>
        /// Writes a private static field of T through reflection; the tests use it to clear
        /// BasicRaterDisplayer's isInitialized flag, which the rater tests treat as the start of a
        /// new session. GetField returns null when the name or binding flags do not match, so a
        /// renamed field makes this throw a NullReferenceException.
        /// </summary>
        private static void Static<T>(string field, object value) =>
            typeof(T).GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);

        /// <summary>Frames until ready: the remote-config fetch finishes on another thread, in real time.</summary>
        internal static void WaitFor(Func<bool> ready)
        {
            // Uses wall-clock time rather than engine time because the awaited work runs on
            // another thread.
            var clock = System.Diagnostics.Stopwatch.StartNew();
            // After 30 seconds the loop stops without failing, and the caller's next assertion
            // reports the failure.
            while (!ready() && clock.Elapsed.TotalSeconds < 30)
            {
                // The short sleep lets the other thread progress between frames, and each frame
                // lets the main thread react to its result.
                System.Threading.Thread.Sleep(2);
                Engine.Frame();
            }
        }

        /// <summary>A new install: waits for the consent window and accepts, then for the main screen.</summary>
        private static void Start(Commands commands)
        {
            // The Accept button appears only after startup has run some frames, so the test polls
            // for it before clicking.
            WaitFor(() => Live.Find<Button>().Any(b => b.name == "Accept"));
            commands.Run("click accept");
            // Clicking only starts the change, and the main screen exists some frames later.
            WaitFor(() => Live.Find<Dominoes.UI.MainScreen>().Any());
        }

        private static string Run(Commands commands, params string[] lines)
        {
            var output = new StringWriter();
            // The printer is created up front but prints only after every command has run, so the
            // returned text is the screen after the last line.
            var printer = new ScreenPrinter(output);
            foreach (var line in lines)
            {
                commands.Run(line);
            }
            printer.Print();
            return output.ToString();
        }

        [Fact]
        public void ChosenSettingsAndColourSchemeAreKeptAfterRestart()
        {
            // A unique temporary prefs file lets the second Program.Start read what the first one
            // wrote without touching other tests, and the finally block deletes it even when an
            // assertion fails.
            var prefs = Path.Combine(Path.GetTempPath(), "dominoes-settings-" + Guid.NewGuid() + ".txt");
            try
            {
                Program.Start(Program.ResourcesFolder(), prefs);
                var commands = new Commands(TextWriter.Null);
                Start(commands);
                var first = Run(commands, "click play");
                Assert.Contains("[x] AllFives", first);      // DefaultsStorage defaults, nothing stored yet
                Assert.Contains("[x] Medium", first);
                Assert.Contains("[Play] #C8962D", first);    // first scheme when none is saved
                // Picks Hard, closes the dialog, opens settings and picks the night scheme; these
                // are the values the restarted program must show.
                Run(commands, "click hard", "click close", "click settings", "click colorsnight");

                // Restarts the process, so the assertions below check what came back through the
                // prefs file.
                NewProcess.Start();
                Program.Start(Program.ResourcesFolder(), prefs);
                commands = new Commands(TextWriter.Null);
                // Consent was stored in the first run, so the restart waits only for the main
                // screen; calling Start would wait for an Accept button.
                WaitFor(() => Live.Find<Dominoes.UI.MainScreen>().Any());
                var again = Run(commands, "click play");
                Assert.Contains("[x] Hard", again);
                Assert.Contains("[ ] Medium", again);
                Assert.Contains("[Play] #3D6CB4", again);
                Assert.Contains("Background #14161C", again);
            }
            finally
            {
                File.Delete(prefs);
            }
        }

        [Fact]
        public void WonGamesBringTheRateUsWindowUntilRated()
        {
            Program.Start(Program.ResourcesFolder(), null);
            var commands = new Commands(TextWriter.Null);
            Start(commands);
            // Invoking the single EventExposer's OnEventFired counts a game win without playing
            // one.
            var won = Resources.FindObjectsOfTypeAll<Ellavik.Utils.EventExposer>().Single().OnEventFired;
            won.Invoke();                                           // first win: the initial delay
            Assert.DoesNotContain("RateUsWindow", Run(commands, "show"));
            // The second win passes the initial delay, so the window with its Rate now button is
            // on screen.
            won.Invoke();
            Assert.Contains("[RateNow: Rate now]", Run(commands, "show"));
            // Pressing back answers the window with "later", which starts the later delay and does
            // not end the prompts.
            Assert.DoesNotContain("RateUsWindow", Run(commands, "back"));     // back presses "later"
            Static<BasicRaterDisplayer>("isInitialized", false);    // next session
            // After the session reset, two more wins show the window again, and clicking Rate now
            // opens the store page built from the app's identifier.
            won.Invoke();
            won.Invoke();
            Run(commands, "click ratenow");
            Assert.Equal("https://play.google.com/store/apps/details?id=" + Application.identifier, Application.OpenedUrls.Last());
            // In a new session, five wins after rating still show nothing.
            Static<BasicRaterDisplayer>("isInitialized", false);
            for (int i = 0; i < 5; i++)
            {
                won.Invoke();
            }
            Assert.DoesNotContain("RateUsWindow", Run(commands, "show"));
        }

        /// <summary>
        /// Creates a PlayerPrefKey at runtime and sets its private key field, so a control can be
        /// pointed at any pref name.
        /// </summary>
        private static PlayerPrefKey Key(string name)
        {
            var key = ScriptableObject.CreateInstance<PlayerPrefKey>();
            Set(key, "key", name);
            return key;
        }

        [Fact]
        public void ControlsLoadDefaultsSaveChangesAndReadOddBoolsAsOff()
        {
            // A stored 7 tests an odd bool value: the toggle must read it as off and write 0 back.
            PlayerPrefs.SetInt("Sound", 7);
            var events = new List<string>();
            var root = new GameObject("Settings");
            // Keeps the root inactive while the controls are built, so the mediators get their key
            // and events before activation makes them load.
            root.SetActive(false);
            // Builds a control of type T with its pref mediator TPref under the root, and wires
            // loaded and saved events that log "key loaded" and "key saved" into events.
            T Control<T, TPref>(string key) where T : Component where TPref : PlayerPrefMediator
            {
                var go = new GameObject(key, typeof(T));
                go.transform.SetParent(root.transform);
                var pref = go.AddComponent<TPref>();
                var loaded = new UnityEngine.Events.UnityEvent();
                loaded.AddListener(() => events.Add(key + " loaded"));
                var saved = new UnityEngine.Events.UnityEvent();
                saved.AddListener(() => events.Add(key + " saved"));
                Set(pref, "playerPrefKey", Key(key), "OnValueLoaded", loaded, "OnValueSaved", saved);
                return go.GetComponent<T>();
            }
            var toggle = Control<Toggle, TogglePlayerPref>("Sound");
            // Set to on before loading, so the assertion below proves the stored value replaced
            // it.
            toggle.isOn = true;
            var slider = Control<Slider, SliderPlayerPref>("Volume");
            var drop = Control<Dropdown, DropDownPlayerPref>("Difficulty");
            // Two options make the Difficulty default of 1 a valid index.
            drop.options.AddRange(new[] { new Dropdown.OptionData("a"), new Dropdown.OptionData("b") });
            var field = Control<InputField, InputFieldPlayerPref>("Name");
            root.SetActive(true);
            Engine.Frame();

            Assert.False(toggle.isOn);                      // 7 is neither 0 nor 1
            Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
            Assert.Equal(1, drop.value);                    // DefaultsStorage's Difficulty default
            // Loading alone leaves Volume unstored; only the change below writes it.
            Assert.False(PlayerPrefs.HasKey("Volume"));
            Assert.Contains("Name loaded", events);

            // Changing a control after loading writes straight to prefs, with no separate save
            // call.
            slider.value = 0.25f;
            field.text = "Ann";
            Assert.Equal(0.25f, PlayerPrefs.GetFloat("Volume"));
            Assert.Equal("Ann", PlayerPrefs.GetString("Name"));
            Assert.Contains("Volume saved", events);
        }

        private static ToggleGroupPlayerPref Group(out Toggle[] toggles)
        {
            // Built inactive so the three toggles and the group mediator are fully wired before
            // activation makes it load the Mode pref.
            var go = new GameObject("Group", typeof(ToggleGroup));
            go.SetActive(false);
            toggles = Enumerable.Range(0, 3).Select(i =>
            {
                var t = new GameObject("T" + i, typeof(Toggle)).GetComponent<Toggle>();
                t.transform.SetParent(go.transform);
                t.group = go.GetComponent<ToggleGroup>();
                return t;
            }).ToArray();
            var pref = go.AddComponent<ToggleGroupPlayerPref>();
            Set(pref, "toggles", toggles, "playerPrefKey", Key("Mode"));
            go.SetActive(true);
            Engine.Frame();
            return pref;
        }

        [Fact]
        public void ToggleGroupWithNoneOnIsStoredAndLoadedAsMinusOne()
        {
            // -1 stands for no toggle on; loading it must leave all three off rather than turn one
            // on.
            PlayerPrefs.SetInt("Mode", -1);
            Group(out var toggles);
            Assert.All(toggles, t => Assert.False(t.isOn));
            // Turning on the third toggle saves its index, 2.
            toggles[2].isOn = true;
            Assert.Equal(2, PlayerPrefs.GetInt("Mode"));
        }

        [Fact]
        public void SchemeSwitchRecoloursTweakersAndAbsentKeysGiveTheDefaultColour()
        {
            var keys = Resources.LoadAll<ColorKey>("ColorKeys");
            var text = keys.First(k => k.Value == "Text");
            var label = new GameObject("Label", typeof(RectTransform)).AddComponent<Text>();
            // The tweaker colours the label from the Text key, and the mediator ties it to scheme
            // changes; after one frame the label carries the active scheme's Text colour.
            Set(label.gameObject.AddComponent<GraphicColorTweaker>(), "key", text);
            var mediator = label.gameObject.AddComponent<ColorMediator>();
            Engine.Frame();
            Assert.Equal(ColorBroker.GetActive()[text], label.color);

            var night = Resources.LoadAll<ColorBroker>("ColorBrokers").First(b => b.name == "Night");
            // The switch recolours the label at once, with no frame, and stores the scheme's index
            // under ActiveColorBroker, 2 for Night.
            night.SetActive();
            Assert.Equal(night[text], label.color);
            Assert.Equal(2, PlayerPrefs.GetInt("ActiveColorBroker"));

            // A new broker with no entries gives magenta for the key, so a missing colour shows
            // plainly.
            var bare = ScriptableObject.CreateInstance<ColorBroker>();
            Assert.Equal(Color.magenta, bare[text]);
        }

        /// <summary>
        /// Builds a displayer with its own RaterSettings: perSession and total cap the showings per
        /// session and overall, initial is the wins before the first showing, and later is the wins
        /// after a "later" answer. The window object starts inactive, and its activeSelf tells
        /// whether the rater showed. The settings go into the source field of the private config
        /// wrapper through reflection.
        /// </summary>
        private static (BasicRaterDisplayer, RateUsWindow, GameObject) Rater(int perSession, int total, int initial, int later)
        {
            var settings = ScriptableObject.CreateInstance<RaterSettings>();
            Set(settings, "maxImpressionsPerSession", perSession, "maxTotalImpressions", total, "initialWinsDelay", initial, "laterWinsDelay", later);
            var go = new GameObject("Rater");
            var window = new GameObject("Window");
            window.SetActive(false);
            var rate = go.AddComponent<RateUsWindow>();
            Set(rate, "state", window.AddComponent<InstantAnimationProvider>());
            var displayer = go.AddComponent<BasicRaterDisplayer>();
            Set(displayer.GetType().GetField("config", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(displayer), "source", settings);
            return (displayer, rate, window);
        }

        [Fact]
        public void RaterWaitsItsDelaysAndKeepsItsCaps()
        {
            // With caps of 2 per session and 3 in total, an initial delay of 1 and a later delay
            // of 2: request 1 waits, 2 shows, 3 and 4 wait out the later delay, 5 shows, and 6 to
            // 8 hit the session cap. The next session shows on its second request, reaching the
            // total of 3, so a third session shows nothing.
            var (displayer, rate, window) = Rater(2, 3, 1, 2);
            // One win: tries to show, and if the window shows, answers "later" by marking it
            // unrated and hiding it, so the next request starts the later delay.
            bool Ask() { displayer.TryShowRater(); bool shown = window.activeSelf; if (shown) { rate.MarkUnrated(); rate.Hide(); } return shown; }
            void NextSession() => Static<BasicRaterDisplayer>("isInitialized", false);

            // initial delay, shown + later, later delay of two requests, shown, session cap (once the later delay passed)
            Assert.Equal(new[] { false, true, false, false, true, false, false, false }, Enumerable.Range(0, 8).Select(_ => Ask()));
            NextSession();
            Assert.Equal(new[] { false, true }, new[] { Ask(), Ask() });
            NextSession();
            Assert.Equal(new[] { false, false }, new[] { Ask(), Ask() });     // total cap
            // raterDisplayedTotal counts showings across sessions, which is how the total cap
            // outlasts the session reset.
            Assert.Equal(3, PlayerPrefs.GetInt("raterDisplayedTotal"));
        }

        /// <summary>
        /// Builds a button that counts its clicks in a one-element array the listener closes over,
        /// plus a BackButtonConnector. The object is inactive while the priority is set, so the
        /// priority is in place before the connector's enable runs.
        /// </summary>
        private static (Button, int[]) Handler(string name, int priority)
        {
            var go = new GameObject(name, typeof(Button));
            var clicks = new int[1];
            go.GetComponent<Button>().onClick.AddListener(() => clicks[0]++);
            go.SetActive(false);
            Set(go.AddComponent<BackButtonConnector>(), "priority", priority);
            go.SetActive(true);
            return (go.GetComponent<Button>(), clicks);
        }

        /// <summary>
        /// Holds Escape for one frame and releases it the next, so each call is a fresh press.
        /// </summary>
        private static void Back()
        {
            Input.SetKey(KeyCode.Escape, true);
            Engine.Frame();
            Input.SetKey(KeyCode.Escape, false);
            Engine.Frame();
        }

        [Fact]
        public void OnlyTheHighestEnabledBackHandlerReactsOneOfEqualOnes()
        {
            // The QuitHandler answers the back key once no connector is active, and the test sees
            // that as Device.MovedToBack.
            new GameObject("Quit").AddComponent<QuitHandler>();
            var (low, lowClicks) = Handler("Low", 5);
            var (a, aClicks) = Handler("A", 10);
            var (b, bClicks) = Handler("B", 10);
            Back();
            // Two handlers share the top priority of 10, and exactly one of them must click, never
            // both, while the lower one stays untouched.
            Assert.Equal(1, aClicks[0] + bClicks[0]);
            Assert.Equal(0, lowClicks[0]);
            a.gameObject.SetActive(false);
            b.gameObject.SetActive(false);
            Back();
            Assert.Equal(1, lowClicks[0]);
            low.gameObject.SetActive(false);
            // The device has not moved to the back while connectors were active.
            Assert.False(Device.MovedToBack);
            Back();
            Assert.True(Device.MovedToBack);
        }

        [Fact]
        public void QueuedNotificationsShowHoldAndHideOneAfterAnother()
        {
            // Built inactive so the displayer's text, canvas group and configs are assigned before
            // it starts; the NotificationQueue is then looked up on the same object.
            var go = new GameObject("Popup", typeof(RectTransform));
            go.SetActive(false);
            var displayer = go.AddComponent<PopUpNotificationDisplayer>();
            displayer.canvasGroup = go.AddComponent<CanvasGroup>();
            displayer.textObject = new GameObject("Text").AddComponent<Text>();
            displayer.displayerConfigs = Resources.Load<NotificationConfigs>("NotificationConfigs");
            go.SetActive(true);
            var queue = go.GetComponent<NotificationQueue>();
            queue.Enqueue(new Notification("first", 1f));
            queue.Enqueue(new Notification("second", 1f));
            // The test's timing of one cycle is 0.3 s to show, 1 s held and 0.3 s to hide, 1.6 s
            // in all.
            float total = 0.3f + 1f + 0.3f;

            // At 0.8 s the first notification is fully shown, a further 1.6 s puts the second in
            // its hold, and another 1.6 s leaves the queue empty and the group at alpha 0.
            Engine.Wait(0.8f);
            Assert.Equal("first", displayer.textObject.text);
            Assert.Equal(1f, displayer.canvasGroup.alpha);
            Engine.Wait(total);
            Assert.Equal("second", displayer.textObject.text);
            Engine.Wait(total);
            Assert.Equal(0f, displayer.canvasGroup.alpha);
        }
    }
}
