// Stand-in for Unity's Input: holds the pointer, touches, keys and device orientation the host sets.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static Touch[] s_Touches = new Touch[0];
        private static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_PendingDown = new HashSet<KeyCode>(), s_PendingUp = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }
        public static DeviceOrientation deviceOrientation { get; set; } = DeviceOrientation.Portrait;
        public static int touchCount => s_Touches.Length;
        public static Touch GetTouch(int index) => s_Touches[index];

        /// <summary>Host: the touches every following frame sees, until set again.</summary>
        public static void SetTouches(params Touch[] touches) => s_Touches = touches ?? new Touch[0];

        /// <summary>Host: presses or releases a key; GetKeyDown/GetKeyUp are true for exactly the next frame.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && s_Held.Add(key)) s_PendingDown.Add(key);
            if (!pressed && s_Held.Remove(key)) s_PendingUp.Add(key);
        }

        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key);

        internal static void BeginFrame()
        {
            s_Down.Clear(); s_Down.UnionWith(s_PendingDown); s_PendingDown.Clear();
            s_Up.Clear(); s_Up.UnionWith(s_PendingUp); s_PendingUp.Clear();
        }

        internal static void EndFrame() { s_Down.Clear(); s_Up.Clear(); }

        internal static void Reset()
        {
            s_Touches = new Touch[0];
            s_Held.Clear(); s_PendingDown.Clear(); s_PendingUp.Clear(); s_Down.Clear(); s_Up.Clear();
            mousePosition = Vector3.zero;
            deviceOrientation = DeviceOrientation.Portrait;
        }
    }
}
