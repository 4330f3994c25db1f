/*
 * Lets callers chain extra key/value parameters onto an event.
 */
using System;

namespace Ellavik.Analytics {

	public class GenericAnalyticsEvent : AnalyticsEvent {

		/// <example>
		/// Example implementation:
		/// Parameter("type", "company_ads");
		/// </example>
		public GenericAnalyticsEvent Parameter(string key, object value) {
			// Grows the cached provider array by one and stores the new non-persistent parameter
			// in the last slot.
			Array.Resize(ref cachedProviders, CachedProviders.Length + 1);
			cachedProviders[cachedProviders.Length - 1] = new GenericAnalyticsEventParameter(key, value, false);
			return this;
		}
	}
}
