// Stand-in for Unity's Application on an Android device.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        /// <summary>Every url OpenURL was given, in order.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        /// <summary>Set once Quit was called; the host stops then.</summary>
        public static bool QuitRequested { get; private set; }

        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static string identifier { get; set; } = "com.example.dominoes";
        public static string dataPath => "/data/app/" + identifier + "/base.apk";
        public static string installerName => "com.android.vending";
        public static ApplicationSandboxType sandboxType => ApplicationSandboxType.Unknown;

        /// <summary>
        /// Only prints and records the url, unlike Unity, which asks the system to open it.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("[OpenURL] " + url);
            OpenedUrls.Add(url);
        }

        /// <summary>
        /// Only sets QuitRequested, unlike Unity, which shuts the player down.
        /// </summary>
        public static void Quit()
        {
            Console.WriteLine("[Quit]");
            QuitRequested = true;
        }

        internal static void Report(string condition, string stackTrace, LogType type, string text)
        {
            if (Engine.LogToConsole)
                Console.WriteLine(type == LogType.Log ? text : "[" + type + "] " + text);
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        internal static void Reset()
        {
            OpenedUrls.Clear();
            QuitRequested = false;
            logMessageReceived = null;
        }
    }
}
