// Stand-in for the Unity player loop: the host API (scenes, assets, frames) and the lifecycle of objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
    /// <summary>
    /// Keeps every object in static lists and runs a frame only when Frame is called: pending
    /// destroys, scene loads, Start, Update, coroutines, end-of-frame coroutines, then destroys
    /// again. Sync sends Awake, OnEnable and OnDisable to match each object's state. Unlike Unity,
    /// no FixedUpdate or LateUpdate is ever sent.
    /// </summary>
    internal sealed class SceneData
    {
        public readonly string name;
        public bool playing;
        public SceneData(string name, bool playing) { this.name = name; this.playing = playing; }
    }

    public static class Engine
    {
        private static string s_PrefsPath;
        private static readonly Dictionary<string, Action> s_SceneBuilders = new Dictionary<string, Action>();
        private static readonly List<(string name, LoadSceneMode mode, AsyncOperation op, int frame)> s_PendingLoads = new List<(string, LoadSceneMode, AsyncOperation, int)>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();

        internal static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> s_Others = new List<Object>();
        internal static readonly List<Object> s_PendingDestroy = new List<Object>();
        internal static readonly SceneData s_AssetScene = new SceneData("", false), s_Limbo = new SceneData("", false);
        internal static SceneData s_Active, s_DontDestroy, s_Build;
        internal static bool s_FirstSceneLoaded;
        internal static int s_Phase;          // 0 outside a frame, 1 in a frame before end of frame, 2 end of frame
        internal static double s_Time;

        static Engine() => Init();

        private static void Init()
        {
            s_Active = new SceneData("", true);
            s_DontDestroy = new SceneData("DontDestroyOnLoad", true);
            s_Build = null;
            s_FirstSceneLoaded = false;
        }

        /// <summary>Folder of data assets (&lt;path&gt;.json).</summary>
        public static string ResourcesPath { get; set; }

        /// <summary>File backing PlayerPrefs; null keeps them in memory only.</summary>
        public static string PlayerPrefsPath
        {
            get => s_PrefsPath;
            set { s_PrefsPath = value; PlayerPrefs.Reset(); }
        }

        /// <summary>A development build (Debug.isDebugBuild); off: a release build.</summary>
        public static bool DevelopmentBuild { get; set; }

        /// <summary>Whether Debug.Log* also print to the console (they always reach Application.logMessageReceived).</summary>
        public static bool LogToConsole { get; set; } = true;

        /// <summary>Resources.Load(path) / LoadAll(folder) give this asset; a GameObject becomes a prefab (no lifecycle).</summary>
        public static void RegisterAsset(string path, Object asset)
        {
            if (asset is GameObject go) DeserializeAll(go);
            Assets.Register(path, asset);
        }

        /// <summary>Builds a prefab outside every scene (no Awake etc.), then OnBeforeSerialize/OnAfterDeserialize as saving and loading would; registers it under path.</summary>
        public static GameObject CreatePrefab(string path, Func<GameObject> build)
        {
            var previous = s_Build;
            s_Build = s_AssetScene;
            GameObject go;
            try { go = build(); }
            finally { s_Build = previous; }
            RegisterAsset(path, go);
            return go;
        }

        public static void RegisterScene(string name, Action build) => s_SceneBuilders[name] = build;

        /// <summary>Loads a registered scene now, replacing the loaded ones (objects marked DontDestroyOnLoad stay).</summary>
        public static void LoadScene(string name)
        {
            if (!s_SceneBuilders.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered");
            LoadNow(name, LoadSceneMode.Single);
        }

        /// <summary>
        /// Unity runs these methods by itself at start-up; here they run only when this is called
        /// for one load type, and methods with parameters are skipped.
        /// </summary>
        public static void RunRuntimeInitializers(RuntimeInitializeLoadType when, params Assembly[] assemblies)
        {
            foreach (var asm in assemblies)
            {
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (var type in types)
                {
                    if (type == null) continue;
                    foreach (var m in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var attr = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                        if (attr == null || attr.loadType != when || m.GetParameters().Length != 0) continue;
                        try { m.Invoke(null, null); }
                        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                    }
                }
            }
        }

        /// <summary>Advances the clock one frame and runs it: scene loads, Start, Update, coroutines, end of frame, destroys.</summary>
        public static void Frame(float deltaTime = 1f / 60f)
        {
            if (s_Phase != 0) throw new InvalidOperationException("Engine.Frame called from inside a frame");
            Time.frameCount++;
            s_Time += deltaTime;
            // Both get the same value, so unlike Unity's deltaTime no time scale applies.
            Time.deltaTime = deltaTime;
            Time.unscaledDeltaTime = deltaTime;
            Time.realtimeSinceStartup += deltaTime;
            s_Phase = 1;
            Input.BeginFrame();
            try
            {
                RunDestroys();      // asked for between frames (e.g. in Awake while a scene loads): before this frame starts
                RunSceneLoads();
                RunStarts();
                foreach (var mb in s_Behaviours.ToArray())
                    if (mb.m_Started && mb.m_OnEnabled && !mb.m_Destroyed) Send(mb, "Update");
                Coroutines.RunFrame();
                s_Phase = 2;
                Coroutines.RunEndOfFrame();
                RunDestroys();
            }
            finally
            {
                s_Phase = 0;
                Input.EndFrame();
            }
        }

        /// <summary>Runs 1/60 s frames until that much time has passed.</summary>
        public static void Wait(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds * 60.0 - 1e-3);
            for (int i = 0; i < frames; i++) Frame(1f / 60f);
        }

        /// <summary>OnApplicationPause(paused) to every live behaviour.</summary>
        public static void Pause(bool paused)
        {
            foreach (var mb in s_Behaviours.ToArray())
                if (mb.m_Awakened && !mb.m_Destroyed && mb.gameObject.activeInHierarchy && IsPlaying(mb.gameObject))
                    Send(mb, "OnApplicationPause", paused);
        }

        /// <summary>Destroys everything and forgets scenes, assets, the prefs and their file, time, input, screen and device settings.</summary>
        public static void Reset()
        {
            foreach (var go in s_GameObjects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            foreach (var o in s_Others.ToArray()) DestroyNow(o);
            s_GameObjects.Clear(); s_Behaviours.Clear(); s_Others.Clear(); s_PendingDestroy.Clear(); s_PendingLoads.Clear();
            s_SceneBuilders.Clear();
            Coroutines.Clear();
            Assets.Clear();
            s_Time = 0;
            Time.deltaTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = 0f;
            Time.frameCount = 0;
            s_PrefsPath = null;
            DevelopmentBuild = false;
            Input.Reset(); Screen.Reset(); PlayerPrefs.Reset(); Device.Reset(); Application.Reset(); SceneManager.Reset();
            Init();
        }

        /// <summary>Live root objects of all loaded scenes.</summary>
        public static IEnumerable<GameObject> Roots
        {
            get
            {
                foreach (var go in s_GameObjects.ToArray())
                    if (!go.m_Destroyed && go.transform.parent == null && go.m_Scene.playing) yield return go;
            }
        }

        // ---- scenes ----

        internal static SceneData TargetScene => s_Build ?? s_Active;
        internal static SceneData SceneOf(GameObject go) => go.transform.root.gameObject.m_Scene;
        internal static bool IsPlaying(GameObject go) => SceneOf(go).playing;

        internal static AsyncOperation RequestSceneLoad(string name, LoadSceneMode mode)
        {
            if (!s_SceneBuilders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var op = new AsyncOperation();
            s_PendingLoads.Add((name, mode, op, Time.frameCount));
            return op;
        }

        private static void RunSceneLoads()
        {
            foreach (var load in s_PendingLoads.ToArray())
            {
                if (load.frame >= Time.frameCount) continue;
                s_PendingLoads.Remove(load);
                try { LoadNow(load.name, load.mode); }
                catch (Exception e) { Debug.LogException(e); }
                load.op.isDone = true;
            }
        }

        private static void LoadNow(string name, LoadSceneMode mode)
        {
            var data = new SceneData(name, false);
            var early = new List<GameObject>();
            if (mode == LoadSceneMode.Single)
            {
                foreach (var go in s_GameObjects.ToArray())
                {
                    if (go.m_Destroyed || go.transform.parent != null || !go.m_Scene.playing || go.m_Scene == s_DontDestroy) continue;
                    if (!s_FirstSceneLoaded) early.Add(go);     // objects made before the first scene join it
                    else DestroyNow(go);
                }
                s_GameObjects.RemoveAll(g => g.m_Destroyed);
            }
            var previous = s_Build;
            s_Build = data;
            try { s_SceneBuilders[name](); }
            finally { s_Build = previous; }
            foreach (var go in early) go.m_Scene = data;
            if (mode == LoadSceneMode.Single || !s_FirstSceneLoaded) s_Active = data;
            s_FirstSceneLoaded = true;
            var roots = new Scene(data).GetRootGameObjects();
            foreach (var root in roots) DeserializeAll(root);
            data.playing = true;
            foreach (var root in roots) Sync(root);
            SceneManager.RaiseSceneLoaded(new Scene(data), mode);
        }

        /// <summary>What saving in the editor and loading in the player do: OnBeforeSerialize, then OnAfterDeserialize.</summary>
        private static void DeserializeAll(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                if (c.m_Deserialized || c is Transform) continue;
                c.m_Deserialized = true;
                Serializer.Callbacks(c, true);
                Serializer.Callbacks(c, false);
            }
            foreach (var child in go.transform.m_Children.ToArray()) DeserializeAll(child.gameObject);
        }

        internal static void MoveToDontDestroyOnLoad(GameObject root)
        {
            root.m_Scene = s_DontDestroy;
            Sync(root);
        }

        // ---- objects and lifecycle ----

        internal static Component CreateComponent(GameObject go, Type type)
        {
            var c = (Component)Serializer.New(type);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (c is MonoBehaviour mb) s_Behaviours.Add(mb);
            return c;
        }

        internal static IEnumerable<Object> FindActive(Type type)
        {
            foreach (var go in s_GameObjects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy || !IsPlaying(go)) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.m_Components.ToArray()) if (type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static IEnumerable<Object> AllObjects()
        {
            foreach (var go in s_GameObjects.ToArray())
            {
                if (go.m_Destroyed) continue;
                yield return go;
                foreach (var c in go.m_Components.ToArray()) yield return c;
            }
            foreach (var o in s_Others.ToArray()) if (!o.m_Destroyed) yield return o;
        }

        /// <summary>Brings every behaviour of the hierarchy in line with its object's state: Awake, OnEnable, OnDisable.</summary>
        internal static void Sync(GameObject go)
        {
            if (go.m_Destroyed) return;
            foreach (var c in go.m_Components.ToArray()) if (c is MonoBehaviour mb) SyncBehaviour(mb);
            foreach (var child in go.transform.m_Children.ToArray()) Sync(child.gameObject);
        }

        internal static void SyncBehaviour(MonoBehaviour mb)
        {
            var go = mb.gameObject;
            if (go == null || mb.m_Destroyed || go.m_Destroyed) return;
            if (go.activeInHierarchy && IsPlaying(go))
            {
                if (!mb.m_Awakened) { mb.m_Awakened = true; Send(mb, "Awake"); }
                bool live = !mb.m_Destroyed && go.activeInHierarchy && IsPlaying(go);
                if (live && mb.m_Enabled && !mb.m_OnEnabled) { mb.m_OnEnabled = true; Send(mb, "OnEnable"); }
                else if (mb.m_OnEnabled && (!live || !mb.m_Enabled)) { mb.m_OnEnabled = false; Send(mb, "OnDisable"); }
            }
            else
            {
                if (mb.m_OnEnabled) { mb.m_OnEnabled = false; Send(mb, "OnDisable"); }
                Coroutines.StopAll(mb);
            }
        }

        private static void RunStarts()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                bool any = false;
                foreach (var mb in s_Behaviours.ToArray())
                {
                    if (mb.m_Started || !mb.m_OnEnabled || mb.m_Destroyed) continue;
                    mb.m_Started = true;
                    any = true;
                    Send(mb, "Start");
                }
                if (!any) break;
            }
        }

        /// <summary>Calls a Unity message found by name on the most-derived declaration, any visibility.</summary>
        internal static void Send(Object target, string message, object arg = null)
        {
            var m = FindMessage(target.GetType(), message, arg != null);
            if (m == null) return;
            object result;
            try { result = m.Invoke(target, arg != null ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return; }
            if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
        }

        private static MethodInfo FindMessage(Type type, string name, bool hasArg)
        {
            if (s_Messages.TryGetValue((type, name), out var found)) return found;
            for (var t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    var ps = m.GetParameters();
                    // Only a single bool parameter is matched when an argument is given, so Unity
                    // messages that take other argument types are never found.
                    if (hasArg ? ps.Length == 1 && ps[0].ParameterType == typeof(bool) : ps.Length == 0) { found = m; break; }
                }
            }
            s_Messages[(type, name)] = found;
            return found;
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj)
        {
            if (!s_PendingDestroy.Contains(obj)) s_PendingDestroy.Add(obj);
        }

        private static void RunDestroys()
        {
            while (s_PendingDestroy.Count > 0)
            {
                var batch = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.m_Destroyed) return;
            switch (o)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    break;
                case Transform t when t.gameObject != null:
                    Debug.LogError("Destroying the Transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component c:
                    if (c is MonoBehaviour mb)
                    {
                        if (mb.m_OnEnabled) { mb.m_OnEnabled = false; Send(mb, "OnDisable"); }
                        if (mb.m_Awakened) Send(mb, "OnDestroy");
                        Coroutines.StopAll(mb);
                        s_Behaviours.Remove(mb);
                    }
                    c.gameObject?.m_Components.Remove(c);
                    c.m_Destroyed = true;
                    break;
                default:
                    if (o is ScriptableObject) { Send(o, "OnDisable"); Send(o, "OnDestroy"); }
                    o.m_Destroyed = true;
                    s_Others.Remove(o);
                    break;
            }
        }

        private static void DestroyGameObject(GameObject go)
        {
            var all = new List<GameObject>();
            CollectTree(go, all);
            foreach (var g in all)
                foreach (var c in g.m_Components.ToArray())
                    if (c is MonoBehaviour mb && mb.m_OnEnabled) { mb.m_OnEnabled = false; Send(mb, "OnDisable"); }
            foreach (var g in all)
                foreach (var c in g.m_Components.ToArray())
                    if (c is MonoBehaviour mb) { if (mb.m_Awakened) Send(mb, "OnDestroy"); Coroutines.StopAll(mb); }
            var t = go.transform;
            if (t.m_Parent != null) { t.m_Parent.m_Children.Remove(t); t.m_Parent = null; }
            foreach (var g in all)
            {
                g.m_Destroyed = true;
                foreach (var c in g.m_Components) c.m_Destroyed = true;
            }
            s_GameObjects.RemoveAll(g => g.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
        }

        private static void CollectTree(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (var child in go.transform.m_Children) CollectTree(child.gameObject, all);
        }
    }
}
