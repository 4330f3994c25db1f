/*
 * Asset holding default values for player preferences. The inspector edits three lists of key and
 * value pairs; ValidateConfig copies them into dictionaries, and the Get methods read PlayerPrefs
 * with the matching dictionary value as the fallback. A key with no default falls back to null, 0
 * or 0f.
 */
using System.Collections.Generic;
using Ellavik.Utils;
using SELNOMEX.Utils.Configs.API;
using UnityEngine;

namespace Ellavik.Interaction.PlayerPrefStorageSys.DefaultsManagement
{
	[CreateAssetMenu(menuName = "Custom/Interaction/Defaults Storage", fileName = "Defaults Storage")]
	public class DefaultsStorage : AbstractConfig
	{
		[System.Serializable]
		private class Entry<T>
		{
			public string key;
			public T value;
		}

		[System.Serializable]
		private class StringEntry : Entry<string>
		{
		}
		
		[System.Serializable]
		private class IntEntry : Entry<int>
		{
		}
		
		[System.Serializable]
		private class FloatEntry : Entry<float>
		{
		}

		[SerializeField]
		private List<StringEntry> stringEntries = new List<StringEntry>();

		[SerializeField]
		private List<IntEntry> intEntries = new List<IntEntry>();

		[SerializeField]
		private List<FloatEntry> floatEntries = new List<FloatEntry>();
		
		private readonly Dictionary<string, string> strings = new Dictionary<string, string>();
		private readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		/// <summary>
		/// Until validated is true, the asset is fetched through getWithCallback with
		/// ValidateConfig as the callback.
		/// </summary>
		public static DefaultsStorage Instance => validated
			? StaticObject<DefaultsStorage>.get()
			: StaticObject<DefaultsStorage>.getWithCallback(s => s.ValidateConfig());

		public static bool validated = false;
		
		public override void ValidateConfig()
		{
			base.ValidateConfig();
			// Clearing first lets repeated calls rebuild the dictionaries instead of adding to
			// them.
			strings.Clear();
			ints.Clear();
			floats.Clear();
			for (int i = 0; i < stringEntries.Count; i++)
			{
				var entry = stringEntries[i];
				if (entry != null)
				{
					// Null entries are skipped, but a duplicate or null key makes Dictionary.Add
					// throw, which stops the rebuild so validated is not set by that call.
					strings.Add(entry.key, entry.value);
				}
			}
			for (int i = 0; i < intEntries.Count; i++)
			{
				var entry = intEntries[i];
				if (entry != null)
				{
					ints.Add(entry.key, entry.value);
				}
			}
			for (int i = 0; i < floatEntries.Count; i++)
			{
				var entry = floatEntries[i];
				if (entry != null)
				{
					floats.Add(entry.key, entry.value);
				}
			}
			validated = true;
		}

		public string GetStringDefault(PlayerPrefKey key)
		{
			return strings.ContainsKey(key.Key) ? strings[key.Key] : null;
		}
		
		public int GetIntDefault(PlayerPrefKey key)
		{
			return ints.ContainsKey(key.Key) ? ints[key.Key] : 0;
		}
		
		public float GetFloatDefault(PlayerPrefKey key)
		{
			return floats.ContainsKey(key.Key) ? floats[key.Key] : 0f;
		}

		public string GetString(PlayerPrefKey key)
		{
			return PlayerPrefs.GetString(key.Key, GetStringDefault(key));
		}

		/// <summary>
		/// Stored values win over defaults: with an int entry volume = 7 and no saved volume,
		/// GetInt returns 7 until a value is saved.
		/// </summary>
		public int GetInt(PlayerPrefKey key)
		{
			return PlayerPrefs.GetInt(key.Key, GetIntDefault(key));
		}

		public float GetFloat(PlayerPrefKey key)
		{
			return PlayerPrefs.GetFloat(key.Key, GetFloatDefault(key));
		}
	}
}
