/*
 * Provides the device's country code, read from Android's default Locale and persisted in
 * PlayerPrefs, so the first recorded value is the one reported.
 */
using UnityEngine;

namespace Ellavik.Utils
{
    public static class CountryCodeRetriever
    {
        private const string COUNTRY_CODE_PKEY = "CountryCode";
        private const string UNKNOWN = "unknown";
        private static volatile string countryCode = UNKNOWN;

        public static string CountryCode
        {
            get
            {
                // The lookup is retried on every access for as long as it still yields unknown.
                if (countryCode == UNKNOWN)
                {
                    countryCode = ReturnCountryCode();
                }

                if (!PlayerPrefs.HasKey(COUNTRY_CODE_PKEY) && countryCode != UNKNOWN)
                {
                    Save();
                }

                // Always answers from PlayerPrefs: if the first run stored DE and the locale later
                // reports FR, DE is still returned; with nothing stored, it returns unknown.
                return PlayerPrefs.GetString(COUNTRY_CODE_PKEY, UNKNOWN);
            }
        }

        private static void Save()
        {
            PlayerPrefs.SetString(COUNTRY_CODE_PKEY, countryCode);
        }

        private static string ReturnCountryCode()
        {
            using (var localeClass = new AndroidJavaClass("java.util.Locale"))
            {
                if (localeClass != null)
                {
                    using (var locale = localeClass.CallStatic<AndroidJavaObject>("getDefault"))
                    {
                        if (locale != null)
                        {
                            return locale.Call<string>("getCountry");
                        }
                    }
                }
            }

            return UNKNOWN;
        }
    }
}
