/*
 * Checks small reusable components one by one, mostly by building GameObjects by hand, setting
 * private fields with Set and advancing the engine by frames or by time. The first test starts the
 * full host to reach the game screen's InGameNotifications and times its two notifications. The
 * rest cover event exposers, orientation parts, the type and interface serialization helpers, file
 * and path utilities, and component gathering. The constructor gives each test a fresh process
 * with console logging off, and Dispose resets the engine.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DominoesHost;
using Ellavik.Rater;
using Ellavik.Utils;
using FennoVo.InGameNotificationSystem;
using SELNOMEX.Utils.Assets;
using SRF;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.StandIn;
using Xunit;
using static DominoesHost.Scenes.Build;

namespace Dominoes.Tests
{
    /// <summary>The game screen's notifications as the host builds them, and the small components.</summary>
    public class SmallComponentTests : IDisposable
    {
        public SmallComponentTests()
        {
            NewProcess.Start();
            Engine.LogToConsole = false;
        }

        public void Dispose()
        {
            Engine.Reset();
            Engine.LogToConsole = true;
        }

        [Fact]
        public void InGameNotificationsShowHoldAndHideInTurn()
        {
            Program.Start(Program.ResourcesFolder(), null);
            // Consent is stored right after start so that startup goes past the consent window.
            PlayerPrefs.SetInt("GDPR_accepted", 1);
            // The notifications object appears some frames into startup, so the test polls for it
            // before taking the single instance.
            SettingsTests.WaitFor(() => Resources.FindObjectsOfTypeAll<InGameNotifications>().Any());
            var notifications = Resources.FindObjectsOfTypeAll<InGameNotifications>().Single();
            // Activates the parent so the notifications can run their coroutine and show on the
            // printed screen.
            notifications.transform.parent.gameObject.SetActive(true);
            notifications.StartCoroutine(Both(notifications));
            string Screen() => string.Join("\n", new ScreenPrinter(TextWriter.Null).Lines());
            // Quoted so the search matches the whole label text on the printed screen.
            string roundEnded = '"' + NotificationValues.Instance.RoundEnded.text.Data + '"';
            string aiSkips = '"' + NotificationValues.Instance.AISkipsTurn.text.Data + '"';

            // Expected timeline: at 1 s only the round-end text shows, at 2.5 s only the AI-skip
            // text, and at 4.5 s neither, because Both waits for the first notification to end
            // before starting the second.
            Engine.Wait(1f);
            Assert.Contains(roundEnded, Screen());
            Assert.DoesNotContain(aiSkips, Screen());
            Engine.Wait(1.5f);
            Assert.DoesNotContain(roundEnded, Screen());
            Assert.Contains(aiSkips, Screen());
            Engine.Wait(2f);
            Assert.DoesNotContain(roundEnded, Screen());
            Assert.DoesNotContain(aiSkips, Screen());
        }

        /// <summary>
        /// Runs the two notifications in turn; yielding each IEnumerator makes the coroutine wait
        /// until that one finishes.
        /// </summary>
        private static System.Collections.IEnumerator Both(InGameNotifications notifications)
        {
            yield return notifications.NotifyRoundEnd();
            yield return notifications.NotifyAiSkip();
        }

        [Fact]
        public void ExposersRaiseTheirEvents()
        {
            var calls = new List<string>();
            // Makes an event that records its name in calls, so the final assertion checks both
            // which events fired and their order.
            UnityEvent Event(string name) { var e = new UnityEvent(); e.AddListener(() => calls.Add(name)); return e; }
            var go = new GameObject("Exposers");
            // Stays inactive while the exposers are configured, so enable and start events fire
            // only once the test activates it.
            go.SetActive(false);
            var start = go.AddComponent<StartExposer>();
            start.OnStart = Event("start");
            Set(go.AddComponent<OnEnableExposer>(), "OnEnableEvent", Event("enable"), "OnDisableEvent", Event("disable"));
            Set(go.AddComponent<Dominoes.Utils.EnableExposer>(), "OnEnableEvent", Event("enable2"), "OnDisableEvent", Event("disable2"));
            var keys = go.AddComponent<KeyboardListener>();
            keys.eventToInvoke = Event("key");
            Set(keys, "keyCode", KeyCode.Space);
            var won = go.AddComponent<EventExposer>();
            won.OnEventFired = Event("won");
            // Points the EventExposer at GameEventExposer's OnGameWon by name, so the static
            // InvokeOnGameWon below reaches its OnEventFired.
            Set(won, "targetSource", go.AddComponent<GameEventExposer>(), "eventName", nameof(GameEventExposer.OnGameWon));
            var focus = go.AddComponent<FocusExposer>();
            focus.OnFocusGained = Event("focus");
            // Focus counts as lost only after 5 s: the 3 s pause below is too short, and the 6 s
            // pause raises focus once on return.
            Set(focus, "focusLostInterval", 5f);

            go.SetActive(true);
            Engine.Frame();
            Input.SetKey(KeyCode.Space, true);
            Engine.Frame();
            GameEventExposer.InvokeOnGameWon();
            Engine.Pause(true);
            Engine.Wait(3f);
            Engine.Pause(false);        // shorter than the interval
            Engine.Pause(true);
            Engine.Wait(6f);
            Engine.Pause(false);
            go.SetActive(false);

            // Expected order: both enable events on activation, start on the first frame, then
            // key, won and one focus, and both disable events on deactivation.
            Assert.Equal(new[] { "enable", "enable2", "start", "key", "won", "focus", "disable", "disable2" }, calls);
            // StartExposer is expected to destroy itself after firing; a destroyed Unity object
            // compares equal to null.
            Assert.True(start == null);
        }

        [Fact]
        public void OrientationPartsSwitchAndRotatorTurns()
        {
            Program.SetScreen(true);
            var root = new GameObject("Canvas", typeof(RectTransform));
            root.AddComponent<Dominoes.UI.Utils.ScreenManager>();
            root.AddComponent<OrientationManager>();
            var tall = new GameObject("Tall", typeof(RectTransform));
            tall.transform.SetParent(root.transform);
            // checkOnstart makes the Tall part set its visibility at start from the current
            // orientation.
            Set(tall.AddComponent<ToggleOnOrientationChange>(), "checkOnstart", true);
            var fixerObject = new GameObject("Fixer");
            fixerObject.SetActive(false);
            var fixer = fixerObject.AddComponent<OrientationFixer>();
            // Configured inactive, then activated to turn the screen to LandscapeLeft; the fixer
            // is expected to destroy itself afterwards.
            Set(fixer, "desiredOrientation", ScreenOrientation.LandscapeLeft);
            fixerObject.SetActive(true);
            var rotator = new GameObject("Spinner").AddComponent<Rotator>();
            // Turns 90 degrees per second about z, so after the 1 s wait the angle is about 90.
            Set(rotator, "target", rotator.transform, "speed", 90f, "axis", Vector3.forward);
            Engine.Wait(1f);

            Assert.Equal(1920, Screen.width);       // the fixer turned the screen
            Assert.True(fixer == null);
            Assert.False(tall.activeSelf);
            Assert.InRange(rotator.transform.eulerAngles.z, 89f, 91f);
            // Setting the screen again and running one frame must bring Tall back, so the part
            // follows orientation changes while running.
            Program.SetScreen(true);
            Engine.Frame();
            Assert.True(tall.activeSelf);
        }

        [Fact]
        public void SerializableTypeKeepsGenericTypesAndNull()
        {
            // Covers a nested generic type, null and an interface; each is written into data by
            // OnBeforeSerialize and read back into a SerializableType made for object, which must
            // end with the original type.
            foreach (var type in new[] { typeof(Dictionary<string, List<int>>), null, typeof(IRaterSettings) })
            {
                var kept = new SerializableType(type);
                kept.OnBeforeSerialize();
                var read = new SerializableType(typeof(object)) { data = kept.data };
                read.OnAfterDeserialize();
                Assert.Equal(type, read.type);
            }
        }

        [Fact]
        public void InterfaceWrapperKeepsItsReferenceThroughACopy()
        {
            var settings = ScriptableObject.CreateInstance<RaterSettings>();
            var go = new GameObject("Rater");
            go.AddComponent<RateUsWindow>();
            var displayer = go.AddComponent<BasicRaterDisplayer>();
            var field = typeof(BasicRaterDisplayer).GetField("config", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            Set(field.GetValue(displayer), "source", settings);

            // The copy's wrapper must keep the interface type and point to the same settings
            // object.
            var copy = SRInstantiate.Instantiate(displayer);
            var wrapper = (InterfaceWrapper)field.GetValue(copy);
            Assert.NotSame(displayer, copy);
            Assert.Equal(typeof(IRaterSettings), wrapper.InterfaceType);
            Assert.Same(settings, wrapper.As<IRaterSettings>());
            // A wrapper for a concrete class instead of an interface is expected to throw.
            Assert.Throws<Exception>(() => new InterfaceWrapper(typeof(RaterSettings)));
        }

        [Fact]
        public void FileSizesPathsAndComponentsAreFound()
        {
            // Sizes step by 1024: 1536 bytes reads as 1.5 KB and 3·1024·1024 as 3 MB, with no
            // decimals when the number is whole.
            Assert.Equal("512 B", SRFileUtil.GetBytesReadable(512));
            Assert.Equal("1.5 KB", SRFileUtil.GetBytesReadable(1536));
            Assert.Equal("3 MB", SRFileUtil.GetBytesReadable(3 * 1024 * 1024));
            var dir = Path.Combine(Path.GetTempPath(), "srf-" + Guid.NewGuid());
            Directory.CreateDirectory(Path.Combine(dir, "inner"));
            File.WriteAllText(Path.Combine(dir, "inner", "a.txt"), "a");
            // Removes a non-empty tree, including the nested file.
            SRFileUtil.DeleteDirectory(dir);
            Assert.False(Directory.Exists(dir));

            // Local paths start at Assets, and full paths join the data path with the platform
            // separator.
            Assert.Equal(Path.Combine("Assets", "Foo", "a.png"), PathUtils.GetLocalPath(Application.dataPath + "/Foo/a.png"));
            Assert.Equal(Path.Combine(Application.dataPath, "Foo"), PathUtils.GetFullPath("Foo"));

            // A registered scene holding one QuitHandler gives FindAllComponents a scene to
            // search, and the test expects exactly one match there.
            Engine.RegisterScene("Menu", () => new GameObject("Quit").AddComponent<Ellavik.Interaction.BackButton.QuitHandler>());
            Engine.LoadScene("Menu");
            var menu = Resources.FindObjectsOfTypeAll<Ellavik.Interaction.BackButton.QuitHandler>().Single().gameObject.scene;
            var found = ComponentGatherer.FindAllComponents<Ellavik.Interaction.BackButton.QuitHandler>(true, menu);
            Assert.Single(found);
        }
    }
}
