// Stand-in for Unity's asset database at runtime: registered assets and JSON data assets read on Resources.Load.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine.StandIn
{
    internal static class Assets
    {
        private static readonly Dictionary<string, Object> s_Registered = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        private static readonly JsonDocumentOptions s_Options = new JsonDocumentOptions
        {
            CommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true
        };

        internal static void Register(string path, Object asset)
        {
            s_Registered[path] = asset;
            if (string.IsNullOrEmpty(asset.name)) asset.name = LastSegment(path);
            if (asset is GameObject go)
            {
                go.transform.SetParentRaw(null);
                go.m_Scene = Engine.s_AssetScene;
                Engine.Sync(go);
            }
            else if (!Engine.s_Others.Contains(asset)) Engine.s_Others.Add(asset);
        }

        internal static void Clear()
        {
            s_Registered.Clear();
            s_Loaded.Clear();
        }

        private static string LastSegment(string path) => path.Substring(path.LastIndexOf('/') + 1);

        private static Object Adapt(Object asset, Type type)
        {
            if (Object.IsNull(asset)) return null;
            if (type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        internal static Object Load(string path, Type type)
        {
            if (s_Registered.TryGetValue(path, out var asset) || s_Loaded.TryGetValue(path, out asset)) return Adapt(asset, type);
            if (Engine.ResourcesPath == null) return null;
            // Resources.Load here reads a JSON text file at ResourcesPath/path.json, unlike Unity,
            // which loads assets built from Resources folders; with no ResourcesPath set, only
            // assets that were registered or already read can be found.
            var file = Path.Combine(Engine.ResourcesPath, path + ".json");
            if (!File.Exists(file)) return null;
            return Adapt(Read(path, file, type), type);
        }

        internal static List<Object> LoadAll(string folder, Type type)
        {
            var result = new List<Object>();
            folder = folder.Trim('/');
            foreach (var pair in s_Registered)
            {
                if (folder.Length > 0 && pair.Key != folder && !pair.Key.StartsWith(folder + "/")) continue;
                var a = Adapt(pair.Value, type);
                if (a != null && !result.Contains(a)) result.Add(a);
            }
            if (Engine.ResourcesPath == null) return result;
            var dir = Path.Combine(Engine.ResourcesPath, folder);
            if (!Directory.Exists(dir)) return result;
            var files = Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (var file in files)
            {
                var rel = Path.GetRelativePath(Engine.ResourcesPath, file).Replace('\\', '/');
                var a = Load(rel.Substring(0, rel.Length - ".json".Length), type);
                if (a != null && !result.Contains(a)) result.Add(a);
            }
            return result;
        }

        /// <summary>The asset's type: its "$type" key, else a ScriptableObject class named like the file, else the requested type.</summary>
        private static Type ResolveType(JsonElement root, string path, Type requested)
        {
            if (root.ValueKind == JsonValueKind.Object && root.TryGetProperty("$type", out var named))
            {
                var t = FindType(named.GetString());
                return t != null && requested.IsAssignableFrom(t) ? t : null;
            }
            var byName = FindType(LastSegment(path));
            if (byName != null) return requested.IsAssignableFrom(byName) ? byName : null;
            return typeof(ScriptableObject).IsAssignableFrom(requested) && !requested.IsAbstract ? requested : null;
        }

        private static Type FindType(string name)
        {
            if (s_Types.TryGetValue(name, out var found)) return found;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (var t in types)
                {
                    if (t == null || t.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(t)) continue;
                    if (t.FullName == name) { found = t; break; }
                    if (t.Name == name && found == null) found = t;
                }
                if (found != null && found.FullName == name) break;
            }
            return s_Types[name] = found;
        }

        private static Object Read(string path, string file, Type requested)
        {
            using var doc = JsonDocument.Parse(File.ReadAllText(file), s_Options);
            // Only ScriptableObject types can be built from a JSON file here, unlike Unity, where
            // Resources.Load can also return prefabs, textures and other kinds of asset; a
            // resolved type that the requested type can't hold gives null.
            var type = ResolveType(doc.RootElement, path, requested);
            if (type == null) return null;
            var asset = (ScriptableObject)Serializer.New(type);
            asset.name = LastSegment(path);
            s_Loaded[path] = asset;
            Engine.s_Others.Add(asset);
            Serializer.Fill(asset);
            Populate(asset, doc.RootElement, 0);
            Serializer.Callbacks(asset, false);
            Engine.Send(asset, "Awake");
            Engine.Send(asset, "OnEnable");
            return asset;
        }

        /// <summary>Sets the serialized fields named by the JSON object's keys (public fields/properties for engine structs).</summary>
        internal static void Populate(object target, JsonElement obj, int depth)
        {
            var type = target.GetType();
            foreach (var p in obj.EnumerateObject())
            {
                if (p.Name == "$type") continue;
                FieldInfo field = null;
                foreach (var f in Serializer.Fields(type)) if (f.Name == p.Name) { field = f; break; }
                if (field != null) { field.SetValue(target, FromJson(p.Value, field.FieldType, depth + 1)); continue; }
                if (type.Namespace != "UnityEngine") continue;
                var prop = type.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
                if (prop != null && prop.CanWrite) prop.SetValue(target, FromJson(p.Value, prop.PropertyType, depth + 1));
            }
        }

        private static object FromJson(JsonElement e, Type t, int depth)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.String:
                    var s = e.GetString();
                    if (t == typeof(string)) return s;
                    if (t.IsEnum) return Enum.Parse(t, s, true);
                    if (typeof(Object).IsAssignableFrom(t)) return AssetReference(s, t);
                    return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
                case JsonValueKind.Number:
                    if (t.IsEnum) return Enum.ToObject(t, e.GetInt64());
                    if (t == typeof(string)) return e.GetRawText();
                    return Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return Convert.ChangeType(e.GetBoolean(), t, CultureInfo.InvariantCulture);
                case JsonValueKind.Array:
                    var et = t.IsArray ? t.GetElementType() : t.IsGenericType ? t.GetGenericArguments()[0] : typeof(object);
                    var items = new List<object>();
                    foreach (var item in e.EnumerateArray()) items.Add(FromJson(item, et, depth + 1));
                    if (t.IsArray)
                    {
                        var arr = Array.CreateInstance(et, items.Count);
                        for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                        return arr;
                    }
                    var list = (System.Collections.IList)Serializer.New(t);
                    foreach (var item in items) list.Add(item);
                    return list;
                case JsonValueKind.Object:
                    if (typeof(Object).IsAssignableFrom(t)) return null;
                    var inst = Serializer.New(t);
                    Serializer.Fill(inst, depth);
                    Populate(inst, e, depth);
                    return inst;
                default:
                    if (t.IsValueType) return Activator.CreateInstance(t);
                    return typeof(Object).IsAssignableFrom(t) ? null : Serializer.NewEmpty(t, depth);
            }
        }

        /// <summary>A string naming an asset: registered or loaded through Resources; a missing Sprite/AudioClip is a blank one of that name.</summary>
        private static Object AssetReference(string path, Type type)
        {
            var asset = Load(path, type);
            if (asset != null) return asset;
            if (type == typeof(Sprite)) return Sprite.Blank(path);
            if (type == typeof(AudioClip)) return AudioClip.Blank(path);
            Debug.LogWarning("Asset '" + path + "' of type " + type.Name + " not found");
            return null;
        }
    }
}
