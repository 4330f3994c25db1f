using System;
using Dominoes.UI.Utils;
using UnityEngine;

namespace Dominoes
{
    /// <summary>
    /// Tells listeners when the screen turns between portrait and landscape, as ScreenManager
    /// tracks it. The event fires only on a real change, so portrait and landscape events
    /// alternate.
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
            IsPortrait = ScreenManager.currentOrientation != ScreenManager.Orientation.LANDSCAPE;
            ScreenManager.OnOrientationChanged += OnScreenOrientationChanged;
        }

        private void OnDestroy()
        {
            ScreenManager.OnOrientationChanged -= OnScreenOrientationChanged;
        }

        /// <summary>
        /// ScreenManager reports on every update, also when nothing turned; only changes pass.
        /// </summary>
        private void OnScreenOrientationChanged(ScreenManager.Orientation orientation)
        {
            bool isPortrait = orientation != ScreenManager.Orientation.LANDSCAPE;
            if (isPortrait == IsPortrait)
                return;
            IsPortrait = isPortrait;
            onOrientationChange?.Invoke(isPortrait);
        }
    }
}
