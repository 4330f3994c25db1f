/*
 * Wraps an HBI client created from the active HBIAnalyticsSettings and forwards consent to both
 * that client and HAnalytics. Only an event's name goes to HAnalytics, while the full parameter
 * dictionary goes to the HBI client. LogGeneralEvent sends nothing.
 */
using System.Collections.Generic;

using UnityEngine;

using SELNOMEX.Analytics.API;

namespace Ellavik.Analytics {

    /// <summary>
    /// Sends every Unity-side event to the HBI client, and also to Firebase and AppsFlyer through
    /// SELNOMEX when it has a "name" entry.
    /// </summary>
    public class SELNOMEXAnalytics : IAnalytics {

		private const string NAME_KEY = "name";

		private huuuge.Analytics hbi;

		public string UserID { get; private set; }

		public huuuge.Analytics HBI => hbi;

        public void LogGeneralEvent(AnalyticsEvent eventType) {
		}

        public void LogUnityInducedEvent(Dictionary<string, object> parameters) {
			hbi.LogEvent(parameters);

            if (parameters.ContainsKey(NAME_KEY)) {
                HAnalytics.LogEvent(new SELNOMEX.Analytics.API.AnalyticsEvent(parameters[NAME_KEY].ToString()),
                    AnalyticsServiceName.FIREBASE,
                    AnalyticsServiceName.APPS_FLYER);
            }
		}

		public void SetGDPRConsent(bool consent) {
			hbi.AllowSendSensitiveData(consent);
            HAnalytics.SetConsent(consent);
		}

		public SELNOMEXAnalytics(bool allowSensitiveData) {
			hbi = new huuuge.Analytics(HBIAnalyticsSettings.ProjectID,
							HBIAnalyticsSettings.ProjectSku,
							UnityEngine.Debug.isDebugBuild,
							"");

			// Consent is set on the new client before the log level is set and the user ID is
			// read.
			SetGDPRConsent(allowSensitiveData);
			hbi.SetLogLevel(huuuge.LogLevel.Verbose);

			UserID = hbi.UserId();
			UnityEngine.Debug.Log($"[ANALYTICS] UserID: {UserID}");
		}

        public void Destroy() {
			// After this, methods that use hbi, such as LogUnityInducedEvent, meet a null
			// reference, so this must be the last call.
			hbi = null;
        }
    }
}
