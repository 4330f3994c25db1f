/*
 * Builds labeled lines of context for crash reports: four fixed entries (user id, country code,
 * installer and sandbox type), followed by one line per registered source. Sources are registered
 * by label into a static dictionary. Each getter is invoked when GetAll runs, and its exceptions
 * are turned into text.
 */
using Ellavik.Analytics;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ellavik.Utils
{
    public static class CrashAnalyticsDataFiller
    {
        private static Dictionary<string, Func<string>> getters = new Dictionary<string, Func<string>>();
        private const int MAX_ERROR_LENGTH = 256;

        public static List<string> GetAll()
        {
            List<string> result = new List<string>();

            result.Add("HBI ID: " + GetHBIID());
            result.Add("Location: " + CountryCodeRetriever.CountryCode);
            result.Add("Installer: " + Application.installerName);
            result.Add(string.Format("Sandbox: {0}", Application.sandboxType));

            foreach (var source in getters)
            {
                result.Add($"{source.Key}: " + TryGetValue(source.Value));
            }

            return result;
        }

        public static void RegisterSource(string label, Func<string> getter)
        {
            // The first registration for a label wins; later ones are logged and ignored.
            if (getters.ContainsKey(label))
            {
                Debug.Log($"[CrashAnalyticsDataFiller] Key {label} already registered");
                return;
            }

            getters.Add(label, getter);
        }

        private static string TryGetValue(Func<string> getter)
        {
            try
            {
                return getter.Invoke();
            }
            catch (Exception ex)
            {
                // A failing getter yields its exception message instead of aborting the report; a
                // 300-character message is cut to its first 256.
                string exceptionMessage = ex.Message;
                if (exceptionMessage.Length > MAX_ERROR_LENGTH)
                {
                    exceptionMessage = exceptionMessage.Substring(0, MAX_ERROR_LENGTH);
                }

                return exceptionMessage;
            }
        }

        private static string GetHBIID()
        {
            return Analytics.Analytics.Plugin.UserID;
        }
    }
}
