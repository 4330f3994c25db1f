using System;
using UnityEngine;

namespace Dominoes
{
    /// <summary>
    /// Tells listeners when the screen turns between portrait and landscape. The event fires only
    /// on a real change, so portrait and landscape events alternate.
    /// </summary>
    public class OrientationManager : MonoBehaviour
    {
        public static OrientationManager Instance { get; private set; }

        /// <summary>
        /// The argument is true for portrait.
        /// </summary>
        public event Action<bool> onOrientationChange;

        public bool IsPortrait { get; private set; }

        private void Awake()
        {
            Instance = this;
            IsPortrait = IsScreenPortrait();
        }

        private void Update()
        {
            bool isPortrait = IsScreenPortrait();
            if (isPortrait == IsPortrait)
                return;
            IsPortrait = isPortrait;
            onOrientationChange?.Invoke(isPortrait);
        }

        /// <summary>
        /// A square screen counts as portrait.
        /// </summary>
        private static bool IsScreenPortrait()
        {
            return Screen.height >= Screen.width;
        }
    }
}
