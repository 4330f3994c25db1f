// Stand-in for the Firebase Remote Config SDK: serves key -> JSON values read from a local file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace Firebase.RemoteConfig
{
	public readonly struct ConfigValue
	{
		public string StringValue { get; }

		internal ConfigValue(string value) { StringValue = value ?? string.Empty; }
	}

	public sealed class FirebaseRemoteConfig
	{
		/// <summary>The file holding the "server" values: a JSON object of key -> string (or object, kept as its JSON text). Null or empty means no values.</summary>
		public static string ValuesFile = Environment.GetEnvironmentVariable("DOMINOES_REMOTE_CONFIG");

		public static FirebaseRemoteConfig DefaultInstance { get; } = new FirebaseRemoteConfig();

		private readonly object gate = new object();
		private Dictionary<string, string> fetched = new Dictionary<string, string>();
		private Dictionary<string, string> active = new Dictionary<string, string>();
		private bool fetchedPending;

		private FirebaseRemoteConfig() { }

		/// <summary>Reads the values file at the call and gives back a completed task. A missing or bad file fails the task.</summary>
		public Task FetchAsync(TimeSpan cacheExpiration)
		{
			return Done(new Task(() =>
			{
				string file = ValuesFile;
				Dictionary<string, string> values;
				try
				{
					values = string.IsNullOrEmpty(file) ? new Dictionary<string, string>() : ReadValues(file);
				}
				catch (Exception e)
				{
					Console.WriteLine($"[Firebase] remote config fetch failed ({file}): {e.Message}");
					throw;
				}

				lock (gate)
				{
					fetched = values;
					fetchedPending = true;
				}
				Console.WriteLine($"[Firebase] remote config fetched {values.Count} values (cache expiration {cacheExpiration.TotalSeconds}s) from " +
				                  (string.IsNullOrEmpty(file) ? "no file" : file) +
				                  (values.Count > 0 ? ": " + string.Join(", ", values.Keys) : ""));
			}));
		}

		/// <summary>Makes the last fetched values the active ones; false when nothing new was fetched.</summary>
		public Task<bool> ActivateAsync()
		{
			return Done(new Task<bool>(() =>
			{
				lock (gate)
				{
					if (!fetchedPending) return false;
					active = fetched;
					fetchedPending = false;
					Console.WriteLine($"[Firebase] remote config activated {active.Count} values");
					return true;
				}
			}));
		}

		private static T Done<T>(T task) where T : Task
		{
			task.RunSynchronously();
			return task;
		}

		public IDictionary<string, ConfigValue> AllValues
		{
			get { lock (gate) return active.ToDictionary(p => p.Key, p => new ConfigValue(p.Value)); }
		}

		private static Dictionary<string, string> ReadValues(string file)
		{
			using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(file)))
			{
				if (document.RootElement.ValueKind != JsonValueKind.Object)
					throw new InvalidDataException("remote config file must hold a JSON object");

				var values = new Dictionary<string, string>();
				foreach (JsonProperty property in document.RootElement.EnumerateObject())
				{
					values[property.Name] = property.Value.ValueKind == JsonValueKind.String
						? property.Value.GetString()
						: property.Value.GetRawText();
				}
				return values;
			}
		}
	}
}
