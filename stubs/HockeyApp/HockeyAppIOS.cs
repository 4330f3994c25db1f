// Stand-in for the HockeyApp crash-report SDK (iOS): the shared client, its reports headed by the app ID.
using System;
using System.Collections.Generic;
using UnityEngine;

public class HockeyAppIOS : HockeyAppClient
{
	private protected override string Platform => "iOS";

	private protected override IEnumerable<string> ReportHeaders() =>
		new[] { "App: " + appID, "Platform: " + Application.platform, "Date: " + DateTime.UtcNow.ToString("R") };
}
