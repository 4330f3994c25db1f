/*
 * Implements IAnalytics by writing events to the Unity console, gated by Logging, and reports the
 * fixed user ID "User".
 */
using System.Collections.Generic;

using UnityEngine;

namespace Ellavik.Analytics {

	public class DummyAnalytics : IAnalytics {

		public bool Logging { get; set; }

        public DummyAnalytics(bool logging) {
			Logging = logging;
        }

        public string UserID => "User";

        public void LogGeneralEvent(AnalyticsEvent eventType) {
			if (Logging) Debug.Log($"[ANALYTICS] Logging {eventType}");
        }

        public void LogUnityInducedEvent(Dictionary<string, object> parameters) {
			if (!Logging) return;

			string parms = "";

			// Each pair is appended as "{ key : value }" with no separator between pairs.
			foreach (KeyValuePair<string, object> pair in parameters) {
				parms += "{ " + pair.Key + " : " + pair.Value + " }";
			}

			Debug.Log("[ANALYTICS] Logging: " + parms);
        }

        public void SetGDPRConsent(bool consent) {
			// Unlike the other methods, this logs even when Logging is off.
			Debug.Log("[ANALYTICS] GDPR consent is " + (consent ? "set." : "revoked."));
        }
    }
}
