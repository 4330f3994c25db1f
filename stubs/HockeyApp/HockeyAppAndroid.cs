// Stand-in for the HockeyApp crash-report SDK (Android): the shared client with the package ID and overridable log headers.
using System;
using System.Collections.Generic;
using UnityEngine;

public class HockeyAppAndroid : HockeyAppClient
{
	protected string packageID;

	private protected override string Platform => "Android";

	private protected override IEnumerable<KeyValuePair<string, string>> PlatformSettings =>
		new[] { new KeyValuePair<string, string>(nameof(packageID), packageID) };

	protected virtual List<string> GetLogHeaders()
	{
		return new List<string>
		{
			"Package: " + packageID,
			"Platform: " + Application.platform,
			"Date: " + DateTime.UtcNow.ToString("R")
		};
	}

	private protected override IEnumerable<string> ReportHeaders() => GetLogHeaders();
}
