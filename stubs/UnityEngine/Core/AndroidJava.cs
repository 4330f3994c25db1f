// Stand-in for Unity's AndroidJavaClass/AndroidJavaObject: answers the few Java calls the game makes from StandIn.Device.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>
    /// Only the class and member pairs listed below answer, with values taken from Device; any
    /// other field or method throws, unlike Unity, which reaches the real Java object.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string m_Kind;

        internal AndroidJavaObject(string kind, bool _) { m_Kind = kind; }

        /// <summary>
        /// Does nothing in this stub; in Unity, Dispose releases the underlying Java reference.
        /// </summary>
        public void Dispose() { }

        public FieldType Get<FieldType>(string fieldName)
        {
            if (m_Kind == "android.content.pm.PackageInfo" && fieldName == "versionCode") return (FieldType)(object)Device.VersionCode;
            throw Unknown(fieldName);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (m_Kind == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") return (FieldType)(object)new AndroidJavaObject("android.app.Activity", true);
            throw Unknown(fieldName);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            switch (m_Kind + "." + methodName)
            {
                case "android.app.Activity.getContentResolver":
                    return (ReturnType)(object)new AndroidJavaObject("android.content.ContentResolver", true);
                case "android.app.Activity.getPackageManager":
                    return (ReturnType)(object)new AndroidJavaObject("android.content.pm.PackageManager", true);
                case "android.app.Activity.moveTaskToBack":
                    Console.WriteLine("[moveTaskToBack] the app goes to the background");
                    Device.MovedToBack = true;
                    return (ReturnType)(object)true;
                case "android.content.pm.PackageManager.getPackageInfo":
                    if ((string)args[0] != Application.identifier) throw new Exception("NameNotFoundException: " + args[0]);
                    return (ReturnType)(object)new AndroidJavaObject("android.content.pm.PackageInfo", true);
                case "java.util.Locale.getLanguage":
                    return (ReturnType)(object)Device.Locale.Split('_')[0];
                case "java.util.Locale.getCountry":
                    return (ReturnType)(object)Device.Country;
            }
            throw Unknown(methodName);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            switch (m_Kind + "." + methodName)
            {
                case "java.util.Locale.getDefault":
                    return (ReturnType)(object)new AndroidJavaObject("java.util.Locale", true);
                case "android.provider.Settings$System.getInt":
                    if ((string)args[1] == "accelerometer_rotation") return (ReturnType)(object)(Device.AutoRotate ? 1 : 0);
                    return (ReturnType)args[2];
            }
            throw Unknown(methodName);
        }

        private Exception Unknown(string member) => new Exception("java.lang.NoSuchMethodError: " + m_Kind + "." + member);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { }
    }
}
