// Stand-in for the HBI analytics client (namespace huuuge): records and prints what the game gives it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace huuuge
{
	public enum LogLevel { Verbose, Debug, Info, Warning, Error, None }

	public class Analytics
	{
		// One id per process, as a client keeps the id of the installed app.
		private static readonly string userId = Guid.NewGuid().ToString("N");

		private readonly List<IReadOnlyDictionary<string, object>> events = new List<IReadOnlyDictionary<string, object>>();

		public string ProjectId { get; }
		public string ProjectSku { get; }
		public bool IsDebugBuild { get; }
		public string Config { get; }
		public bool? SensitiveDataAllowed { get; private set; }
		public LogLevel Level { get; private set; } = LogLevel.Info;
		public IReadOnlyList<IReadOnlyDictionary<string, object>> Events => events;

		public Analytics(string projectId, string projectSku, bool isDebugBuild, string config)
		{
			ProjectId = projectId;
			ProjectSku = projectSku;
			IsDebugBuild = isDebugBuild;
			Config = config;
			Console.WriteLine($"[HBI] client created: project '{projectId}', sku '{projectSku}', debug build {isDebugBuild}");
		}

		public void LogEvent(Dictionary<string, object> parameters)
		{
			// A copy, so later changes to the caller's dictionary do not change what was sent.
			events.Add(new Dictionary<string, object>(parameters));
			if (Level <= LogLevel.Debug)
				Console.WriteLine("[HBI] event: " + string.Join(", ", parameters.Select(p => $"{p.Key}={p.Value}")));
		}

		public void AllowSendSensitiveData(bool allow)
		{
			SensitiveDataAllowed = allow;
			Console.WriteLine($"[HBI] sensitive data allowed: {allow}");
		}

		public void SetLogLevel(LogLevel level)
		{
			Level = level;
			Console.WriteLine($"[HBI] log level: {level}");
		}

		public string UserId()
		{
			return userId;
		}
	}
}
