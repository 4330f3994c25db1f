// Stand-in for Unity's PlayerPrefs: kept in memory, saved to Engine.PlayerPrefsPath when it is set.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store s_Store;

        private static Store Data
        {
            get
            {
                if (s_Store != null) return s_Store;
                var path = Engine.PlayerPrefsPath;
                s_Store = path != null && File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
                return s_Store;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Data.Ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Data.Floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.Strings.TryGetValue(key, out var v) ? v : defaultValue;

        /// <summary>
        /// Each setter writes the file at once, unlike Unity, which writes on Save or when the
        /// application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Remove(key); Data.Ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Remove(key); Data.Floats[key] = value; Save(); }
        public static void SetString(string key, string value) { Remove(key); Data.Strings[key] = value ?? ""; Save(); }

        public static bool HasKey(string key) => Data.Ints.ContainsKey(key) || Data.Floats.ContainsKey(key) || Data.Strings.ContainsKey(key);
        public static void DeleteKey(string key) { Remove(key); Save(); }

        public static void Save()
        {
            var path = Engine.PlayerPrefsPath;
            if (path == null) return;
            var dir = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(dir);
            File.WriteAllText(path, JsonSerializer.Serialize(Data));
        }

        private static void Remove(string key)
        {
            Data.Ints.Remove(key);
            Data.Floats.Remove(key);
            Data.Strings.Remove(key);
        }

        /// <summary>Forgets the in-memory values; the next access reads the file again.</summary>
        internal static void Reset() => s_Store = null;
    }
}
