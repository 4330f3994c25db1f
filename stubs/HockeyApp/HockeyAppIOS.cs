// Stand-in for the HockeyApp crash-report SDK (iOS): records its settings and writes a report for each logged exception or error.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HockeyAppIOS : MonoBehaviour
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

	protected virtual void Awake()
	{
		Settings = new Dictionary<string, string>
		{
			{ nameof(appID), appID }, { nameof(serverURL), serverURL },
			{ nameof(authenticatorType), authenticatorType.ToString() }, { nameof(secret), secret },
			{ nameof(autoUploadCrashes), autoUploadCrashes.ToString() }, { nameof(exceptionLogging), exceptionLogging.ToString() },
			{ nameof(userMetrics), userMetrics.ToString() }, { nameof(updateAlert), updateAlert.ToString() }
		};
		Console.WriteLine("[HockeyApp] iOS started: " +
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
		string headers = "App: " + appID + "\nPlatform: " + Application.platform + "\nDate: " + DateTime.UtcNow.ToString("R");
		string report = headers + "\n\n" + condition + (string.IsNullOrEmpty(stackTrace) ? "" : "\n" + stackTrace);
		reports.Add(report);
		Console.WriteLine($"[HockeyApp] {type} report:\n{report}");
	}
}
