// Stand-in for the HBI analytics client (namespace huuuge): records and prints what the game gives it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace huuuge
{
	public enum LogLevel { Verbose, Debug, Info, Warning, Error, None }

	public class Analytics
	{
		// The install's id is made once and kept in the prefs, as a client keeps it for the installed app.
		private const string UserIdKey = "hbi_user_id";

		private readonly List<IReadOnlyDictionary<string, object>> events = new List<IReadOnlyDictionary<string, object>>();
		private LogLevel level = LogLevel.Info;

		public bool? SensitiveDataAllowed { get; private set; }
		public IReadOnlyList<IReadOnlyDictionary<string, object>> Events => events;

		public Analytics(string projectId, string projectSku, bool isDebugBuild, string config)
		{
			Console.WriteLine($"[HBI] client created: project '{projectId}', sku '{projectSku}', debug build {isDebugBuild}");
		}

		public void LogEvent(Dictionary<string, object> parameters)
		{
			// A copy, so later changes to the caller's dictionary do not change what was sent.
			events.Add(new Dictionary<string, object>(parameters));
			if (level <= LogLevel.Debug)
				Console.WriteLine("[HBI] event: " + string.Join(", ", parameters.Select(p => $"{p.Key}={p.Value}")));
		}

		public void AllowSendSensitiveData(bool allow)
		{
			SensitiveDataAllowed = allow;
			Console.WriteLine($"[HBI] sensitive data allowed: {allow}");
		}

		public void SetLogLevel(LogLevel level)
		{
			this.level = level;
			Console.WriteLine($"[HBI] log level: {level}");
		}

		public string UserId()
		{
			string id = UnityEngine.PlayerPrefs.GetString(UserIdKey);
			if (id.Length == 0)
			{
				id = Guid.NewGuid().ToString("N");
				UnityEngine.PlayerPrefs.SetString(UserIdKey, id);
			}
			return id;
		}
	}
}
