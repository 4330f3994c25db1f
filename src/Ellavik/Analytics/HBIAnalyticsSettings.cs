/*
 * Holds the HBI project ID and SKU as assets under Resources/Ellavik, of which the editor keeps
 * one marked active. The static properties load those assets on every access and read the first
 * active one. The SKU is also served as an analytics parameter for one configured key.
 */
using System.Linq;

using UnityEngine;

namespace Ellavik.Analytics {
	[CreateAssetMenu(fileName = "HBI Settings", menuName = "Configs/HBI Settings")]
	public class HBIAnalyticsSettings : ScriptableObject, IAnalyticsParameterValueProvider {

		/// <summary>
		/// Returns an empty string when no asset under Resources/Ellavik is marked active.
		/// </summary>
		public static string ProjectID {
			get {
				HBIAnalyticsSettings settings = GetActive();
				return settings == null ? string.Empty : settings.projectID;
			}
		}

		public static string ProjectSku {
			get {
				HBIAnalyticsSettings settings = GetActive();
				return settings == null ? string.Empty : settings.projectSku;
			}
		}

		[SerializeField] private string projectID;
		[SerializeField] private string projectSku;

		[SerializeField] private bool active;
		[SerializeField] private ParameterNameSource skuKey;

		private static HBIAnalyticsSettings GetActive() {
			// Loads every settings asset in that folder on each call, so the result is never
			// cached.
			var settings = Resources.LoadAll<HBIAnalyticsSettings>("Ellavik");

			if (settings == null || settings.Length == 0) {
				return null;
			}

			return settings.FirstOrDefault(s => s.active);
		}

		private void OnValidate() {
			if(!active) {
				return;
			}

			HBIAnalyticsSettings[] settings = Resources.LoadAll<HBIAnalyticsSettings>("Ellavik");

			foreach (HBIAnalyticsSettings setting in settings) {
				// Clears the flag on every loaded asset, this one included, before setting it
				// back, so only the asset just validated stays active.
				setting.active = false;
			}

			active = true;
		}

		public object GetAnalyticsParameterValue(ParameterNameSource key) {
			if (key.Key == skuKey.Key) {
				return projectSku;
			}
			else {
				Debug.LogError($"Only SKU with \"{skuKey.Key}\" key can be provided! Argument key was: {key.Key}");
				return string.Empty;
			}
		}
	}
}
