// Stand-in for the AppsFlyer attribution SDK: records and prints what it is given.
using System;
using System.Collections.Generic;
using System.Linq;

namespace AppsFlyerSDK
{
	public static class AppsFlyer
	{
		private static readonly List<KeyValuePair<string, Dictionary<string, string>>> sentEvents = new List<KeyValuePair<string, Dictionary<string, string>>>();
		private const string IdKey = "appsflyer_id";

		/// <summary>The attribution of this install ("Organic" or "Non-organic"), reported by startSDK; with no ad network behind the stand-in it is organic.</summary>
		public static string InstallStatus = "Organic";

		/// <summary>Raised by startSDK with the install's conversion data (key "af_status").</summary>
		public static event Action<Dictionary<string, object>> OnConversionDataSuccess;

		public static string AppId { get; private set; }
		public static bool IsStarted { get; private set; }
		public static bool? IsAnonymized { get; private set; }
		public static IReadOnlyList<KeyValuePair<string, Dictionary<string, string>>> SentEvents => sentEvents;

		public static void initSDK(string devKey, string appId)
		{
			AppId = appId;
			Console.WriteLine($"[AppsFlyer] initSDK: app '{appId}'");
		}

		public static void startSDK()
		{
			IsStarted = true;
			Console.WriteLine($"[AppsFlyer] startSDK: id {getAppsFlyerId()}, install {InstallStatus}");
			OnConversionDataSuccess?.Invoke(new Dictionary<string, object> { { "af_status", InstallStatus } });
		}

		public static void sendEvent(string eventName, Dictionary<string, string> eventValues)
		{
			var values = eventValues == null ? new Dictionary<string, string>() : new Dictionary<string, string>(eventValues);
			sentEvents.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, values));
			Console.WriteLine($"[AppsFlyer] event '{eventName}'" + (IsStarted ? "" : " (SDK not started)") +
			                  (values.Count > 0 ? ": " + string.Join(", ", values.Select(p => $"{p.Key}={p.Value}")) : ""));
		}

		/// <summary>True stops sending the user's identifying data (no consent); false allows it.</summary>
		public static void anonymizeUser(bool shouldAnonymizeUser)
		{
			IsAnonymized = shouldAnonymizeUser;
			Console.WriteLine($"[AppsFlyer] anonymize user: {shouldAnonymizeUser}");
		}

		/// <summary>An id made once per install from the time and a random number, kept in the prefs.</summary>
		public static string getAppsFlyerId()
		{
			string appsFlyerId = UnityEngine.PlayerPrefs.GetString(IdKey);
			if (appsFlyerId.Length == 0)
			{
				appsFlyerId = $"{DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()}-{Random.Shared.NextInt64(1_000_000_000_000_000_000, long.MaxValue)}";
				UnityEngine.PlayerPrefs.SetString(IdKey, appsFlyerId);
			}
			return appsFlyerId;
		}
	}
}
