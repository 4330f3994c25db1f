/*
 * Holds five compile-time string constants, one per analytics service name; because they are
 * const, their values are inlined into callers at build time.
 */
namespace SELNOMEX.Analytics.API
{
    public static class AnalyticsServiceName
    {
        public const string FIREBASE = "firebase";
        public const string HBI = "hbi";
        public const string APPS_FLYER = "apps_flyer";
        public const string UNITY = "unity_analytics";
        public const string GAME_ANALYTICS = "game_analytics";
    }
}
