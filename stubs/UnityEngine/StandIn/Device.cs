// Stand-in for the Android device the Java calls ask: locale, country, version code, auto-rotate, moveTaskToBack.
using System.Globalization;

namespace UnityEngine.StandIn
{
    /// <summary>
    /// Values come from the host computer's culture, not a device, falling back to en and US for
    /// the invariant culture.
    /// </summary>
    public static class Device
    {
        public static string Locale;
        public static string Country;
        public static int VersionCode = 1;
        public static bool AutoRotate = true;
        public static bool MovedToBack;

        static Device() => Reset();

        internal static void Reset()
        {
            var culture = CultureInfo.CurrentCulture;
            string country = "US";
            try { if (culture.Name.Length > 0) country = new RegionInfo(culture.Name).TwoLetterISORegionName; }
            catch (System.ArgumentException) { }
            string language = culture.Name.Length > 0 ? culture.TwoLetterISOLanguageName : "en";
            Locale = language + "_" + country;
            Country = country;
            VersionCode = 1;
            AutoRotate = true;
            MovedToBack = false;
        }
    }
}
