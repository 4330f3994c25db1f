/*
 * Keeps color schemes as assets and tracks which one is active across sessions. The active
 * scheme's id is stored in PlayerPrefs, and GetActive lazily loads the matching asset from
 * Resources. SetActive switches schemes and announces the new scheme's colors through the static
 * OnColorChanged event. Each scheme serializes its colors as a list and rebuilds a key-to-entry
 * dictionary after deserialization, so the indexer can look colors up by key and fall back to
 * defaultColor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ellavik.UUI.Colors
{
    [CreateAssetMenu(menuName = "Custom/UUI/ColorBroker", fileName = "ColorScheme")]
    public class ColorBroker : ScriptableObject, ISerializationCallbackReceiver
    {
        #region Field(s)

        /// <summary>
        /// PlayerPrefs key holding the id of the chosen scheme, so the choice survives restarts.
        /// </summary>
        private const string ACTIVE_KEY = "ActiveColorBroker";
        private const string RESOURCES_PATH = "ColorBrokers";
        /// <summary>
        /// Id used by GetActive when PlayerPrefs has no stored scheme yet.
        /// </summary>
        private const int DEFAULT_BROKER_ID = 1;

        private static ColorBroker active;

        /// <summary>
        /// Matched against the stored PlayerPrefs id; LoadBroker takes the first loaded asset with
        /// that id.
        /// </summary>
        [SerializeField]
        private int id;
        /// <summary>
        /// Returned by the indexer for any key this scheme does not define.
        /// </summary>
        [SerializeField]
        private Color defaultColor = Color.magenta;

        [Serializable]
        private class ColorEntry
        {
            #region Field(s)

            [SerializeField]
            private ColorKey key;
            [SerializeField]
            private Color color;

            #endregion
            #region Properties

            public ColorKey Key
            {
                get
                {
                    return key;
                }

                internal set
                {
                    key = value;
                }
            }

            public Color Color
            {
                get
                {
                    return color;
                }

                internal set
                {
                    color = value;
                }
            }

            #endregion
        }

        [SerializeField]
        private List<ColorEntry> list = new List<ColorEntry>();
        /// <summary>
        /// Not serialized; RecreateEntries rebuilds it from list. Keys must be unique in list,
        /// because Dictionary.Add throws on a duplicate.
        /// </summary>
        private readonly Dictionary<ColorKey, ColorEntry> entries = new Dictionary<ColorKey, ColorEntry>();

        /// <summary>
        /// Starts with an empty handler, so invoking it never hits a null delegate even with no
        /// subscribers.
        /// </summary>
        public static event Action<ColorKey, Color> OnColorChanged = (a, b) => { };

        private static readonly Dictionary<ColorKey, Action<ColorKey, Color>> watchers = new Dictionary<ColorKey, Action<ColorKey, Color>>();

        #endregion
        #region Indexer

        public Color this[ColorKey key]
        {
            get
            {
                if (!entries.ContainsKey(key))
                {
                    return defaultColor;
                }

                return entries[key].Color;
            }
        }

        #endregion
        #region Method(s)

        /// <summary>
        /// Acts only when no id is stored or the stored id differs from broker.id; when they match,
        /// nothing changes, including the active field. Only keys present in the new scheme are
        /// announced, so listeners keep their current color for keys it lacks.
        /// </summary>
        public static void SetActive(ColorBroker broker)
        {
            if (!PlayerPrefs.HasKey(ACTIVE_KEY) || PlayerPrefs.GetInt(ACTIVE_KEY) != broker.id)
            {
                PlayerPrefs.SetInt(ACTIVE_KEY, broker.id);
                active = broker;

                // Walks the serialized list rather than entries, so entries without a key are
                // announced too, in list order.
                for (int i = 0; i < active.list.Count; i++)
                {
                    OnColorChanged(active.list[i].Key, active.list[i].Color);
                }

                return;
            }
        }

        public void SetActive()
        {
            SetActive(this);
        }

        public static ColorBroker GetActive()
        {
            // On first use, loads the scheme whose id is stored, or id 1 when none is stored.
            if (active == null)
            {
                return LoadBroker(PlayerPrefs.GetInt(ACTIVE_KEY, DEFAULT_BROKER_ID));
            }

            return active;
        }

        /// <summary>
        /// Example: a stored id of 3, with assets of ids 1 and 2, finds no match, so GetDefault
        /// picks the first loaded asset and overwrites the stored id with that asset's id.
        /// </summary>
        private static ColorBroker LoadBroker(int id)
        {
            ColorBroker[] allBrokers = Resources.LoadAll<ColorBroker>(RESOURCES_PATH);
            if (allBrokers == null)
            {
                return GetDefault();
            }

            for (int i = 0; i < allBrokers.Length; i++)
            {
                if (allBrokers[i].id != id)
                {
                    continue;
                }

                active = allBrokers[i];
                return active;
            }

            return GetDefault();
        }

        private static ColorBroker GetDefault()
        {
            active = Resources.LoadAll<ColorBroker>(RESOURCES_PATH).FirstOrDefault();
            if (active == null)
            {
                // An in-memory scheme with an empty list, so every lookup yields defaultColor.
                active = CreateInstance<ColorBroker>();

                Debug.LogError("No ColorBroker instance exists. Make sure that ColorBroker scriptable objects are placed in ColorBrokers  Falling back to default one.");
            }
            else
            {
                PlayerPrefs.SetInt(ACTIVE_KEY, active.id);
            }
            return active;
        }

        private static void Watch(IColorTweaker instance)
        {
            foreach (var key in instance.GetKeys())
            {
                if (watchers.ContainsKey(key))
                {
                    watchers[key] += instance.UpdateColor;
                }
                else
                {
                    watchers.Add(key, instance.UpdateColor);
                }
            }
        }

        private static void Unwatch(IColorTweaker instance)
        {
            foreach (var key in instance.GetKeys())
            {
                if (watchers.ContainsKey(key))
                {
                    watchers[key] -= instance.UpdateColor;
                }
            }
        }

        public void OnBeforeSerialize()
        {
        }

        public void OnAfterDeserialize()
        {
            // entries is not serialized, so without this rebuild the indexer would find no keys
            // and return defaultColor for every key.
            RecreateEntries();
        }

        private void RecreateEntries()
        {
            entries.Clear();
            foreach (var colorEntry in list.ToArray())
            {
                // An entry whose key is not assigned yet has nothing to be looked up by.
                if (colorEntry.Key == null)
                {
                    continue;
                }

                entries.Add(colorEntry.Key, colorEntry);
            }
        }

        private void ChangeColor(ColorKey key, ColorEntry entry)
        {
            OnColorChanged(key, entry.Color);
        }

        #endregion
    }
}
