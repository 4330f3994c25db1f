// Stand-in for the HockeyApp crash-report SDK: what its Android and iOS clients share. A client records its settings and writes a report for each logged exception or error.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class HockeyAppClient : MonoBehaviour
{
	public enum AuthenticatorType { Anonymous, Email }

	private static readonly List<string> reports = new List<string>();

	/// <summary>Every report written: the log headers, a blank line, then the message and its stack trace.</summary>
	public static IReadOnlyList<string> Reports => reports;

	protected string appID;
	protected string serverURL;
	protected AuthenticatorType authenticatorType;
	protected string secret;
	protected bool autoUploadCrashes;
	protected bool exceptionLogging;
	protected bool userMetrics;
	protected bool updateAlert;

	/// <summary>The settings it was started with, by field name.</summary>
	public IReadOnlyDictionary<string, string> Settings { get; private set; }

	private protected abstract string Platform { get; }

	/// <summary>The platform's own settings, listed after appID.</summary>
	private protected virtual IEnumerable<KeyValuePair<string, string>> PlatformSettings => Enumerable.Empty<KeyValuePair<string, string>>();

	/// <summary>The header lines of a report.</summary>
	private protected abstract IEnumerable<string> ReportHeaders();

	protected virtual void Awake()
	{
		var settings = new Dictionary<string, string> { { nameof(appID), appID } };
		foreach (var setting in PlatformSettings)
			settings.Add(setting.Key, setting.Value);
		settings.Add(nameof(serverURL), serverURL);
		settings.Add(nameof(authenticatorType), authenticatorType.ToString());
		settings.Add(nameof(secret), secret);
		settings.Add(nameof(autoUploadCrashes), autoUploadCrashes.ToString());
		settings.Add(nameof(exceptionLogging), exceptionLogging.ToString());
		settings.Add(nameof(userMetrics), userMetrics.ToString());
		settings.Add(nameof(updateAlert), updateAlert.ToString());
		Settings = settings;
		Console.WriteLine($"[HockeyApp] {Platform} started: " +
		                  string.Join(", ", Settings.Where(s => s.Key != nameof(secret)).Select(s => $"{s.Key}={s.Value}")) +
		                  $", secret {(string.IsNullOrEmpty(secret) ? "not set" : "set")}");
		if (exceptionLogging)
			Application.logMessageReceived += OnLogMessage;
	}

	protected void OnDestroy()
	{
		Application.logMessageReceived -= OnLogMessage;
	}

	private void OnLogMessage(string condition, string stackTrace, LogType type)
	{
		if (type != LogType.Exception && type != LogType.Error)
			return;
		string report = string.Join("\n", ReportHeaders()) + "\n\n" + condition +
		                (string.IsNullOrEmpty(stackTrace) ? "" : "\n" + stackTrace);
		reports.Add(report);
		Console.WriteLine($"[HockeyApp] {type} report:\n{report}");
	}
}
