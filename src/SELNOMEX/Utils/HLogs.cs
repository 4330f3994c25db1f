using UnityEngine;

namespace SELNOMEX.Utils
{
    /// <summary>
    /// Log helpers shared by the SELNOMEX modules.
    /// </summary>
    public static class HLogs
    {
        /// <summary>
        /// Debug-level message; written to the Unity console.
        /// </summary>
        public static void LogFormatDebug(string message)
        {
            Debug.Log(message);
        }
    }
}
