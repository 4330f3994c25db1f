using Ellavik.Utils;
using UnityEngine;

namespace Ellavik.Analytics {

	/// <summary>
	/// Holds the analytics implementation the game logs through, created on first use with the
	/// stored GDPR consent. Builds with the DUMMY_ANALYTICS define symbol get DummyAnalytics.
	/// </summary>
	public static class Analytics {

		private static IAnalytics plugin;

		public static IAnalytics Plugin => plugin ?? (plugin = CreatePlugin());

		private static IAnalytics CreatePlugin() {
#if DUMMY_ANALYTICS
			// Named after DefineSymbols.DUMMY_ANALYTICS.
			return new DummyAnalytics(true);
#else
			return new SELNOMEXAnalytics(PlayerPrefs.GetInt(SharedConsts.GDPR_KEY, 0) == 1);
#endif
		}
	}
}
