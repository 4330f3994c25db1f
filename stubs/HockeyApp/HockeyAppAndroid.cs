// Stand-in for the HockeyApp crash-report SDK (Android): records its settings and writes a report for each logged exception or error.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HockeyAppAndroid : MonoBehaviour
{
	public enum AuthenticatorType { Anonymous, Email }

	private static readonly List<string> reports = new List<string>();

	/// <summary>Every report written: the log headers, a blank line, then the message and its stack trace.</summary>
	public static IReadOnlyList<string> Reports => reports;

	protected string appID;
	protected string packageID;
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
			{ nameof(appID), appID }, { nameof(packageID), packageID }, { nameof(serverURL), serverURL },
			{ nameof(authenticatorType), authenticatorType.ToString() }, { nameof(secret), secret },
			{ nameof(autoUploadCrashes), autoUploadCrashes.ToString() }, { nameof(exceptionLogging), exceptionLogging.ToString() },
			{ nameof(userMetrics), userMetrics.ToString() }, { nameof(updateAlert), updateAlert.ToString() }
		};
		Console.WriteLine("[HockeyApp] Android started: " +
		                  string.Join(", ", Settings.Where(s => s.Key != nameof(secret)).Select(s => $"{s.Key}={s.Value}")) +
		                  $", secret {(string.IsNullOrEmpty(secret) ? "not set" : "set")}");
		if (exceptionLogging)
			Application.logMessageReceived += OnLogMessage;
	}

	protected void OnDestroy()
	{
		Application.logMessageReceived -= OnLogMessage;
	}

	protected virtual List<string> GetLogHeaders()
	{
		return new List<string>
		{
			"Package: " + packageID,
			"Platform: " + Application.platform,
			"Date: " + DateTime.UtcNow.ToString("R")
		};
	}

	private void OnLogMessage(string condition, string stackTrace, LogType type)
	{
		if (type != LogType.Exception && type != LogType.Error)
			return;
		string report = string.Join("\n", GetLogHeaders()) + "\n\n" + condition +
		                (string.IsNullOrEmpty(stackTrace) ? "" : "\n" + stackTrace);
		reports.Add(report);
		Console.WriteLine($"[HockeyApp] {type} report:\n{report}");
	}
}
