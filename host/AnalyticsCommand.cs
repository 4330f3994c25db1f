using System;
using System.Collections.Generic;
using System.Globalization;
using DominoesHost.Scenes;
using SELNOMEX.Analytics.API;
using UnityEngine;

namespace DominoesHost
{
    /// <summary>
    /// Logs analytics events as the game's code would: `analytics` through the game's analytics
    /// plugin (with the scene's parameter providers' values), `sdk-event` through HAnalytics to
    /// every registered service.
    /// </summary>
    public static class AnalyticsCommand
    {
        /// <summary>analytics &lt;name&gt; [key=value ...]</summary>
        public static void Log(string[] words)
        {
            var parameters = new Dictionary<string, object> { { "name", Name(words) } };
            foreach (var parameter in GameplayScene.AnalyticsParameters)
            {
                // A provider that throws is logged (as the player logs an uncaught exception) and its parameter left out.
                try
                {
                    parameters[parameter.Key.Key] = parameter.Value.GetAnalyticsParameterValue(parameter.Key);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            Pairs(words, parameters);
            Ellavik.Analytics.Analytics.Plugin.LogUnityInducedEvent(parameters);
        }

        /// <summary>sdk-event &lt;name&gt; [key=value ...]</summary>
        public static void LogSdk(string[] words)
        {
            var analyticsEvent = new AnalyticsEvent(Name(words));
            Pairs(words, analyticsEvent.EventData);
            HAnalytics.LogEvent(analyticsEvent);
        }

        private static string Name(string[] words)
        {
            if (words.Length < 2)
            {
                throw new CommandException("usage: " + words[0] + " <name> [key=value ...]");
            }
            return words[1];
        }

        /// <summary>key=value words: whole numbers as int (long when large), other numbers as double, true/false as bool, else text.</summary>
        private static void Pairs(string[] words, Dictionary<string, object> into)
        {
            for (int i = 2; i < words.Length; i++)
            {
                int eq = words[i].IndexOf('=');
                if (eq <= 0)
                {
                    throw new CommandException("not key=value: " + words[i]);
                }
                string text = words[i].Substring(eq + 1);
                object value = text;
                if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int n)) value = n;
                else if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out long l)) value = l;
                else if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) value = d;
                else if (bool.TryParse(text, out bool b)) value = b;
                into[words[i].Substring(0, eq)] = value;
            }
        }
    }
}
