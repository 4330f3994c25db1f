using UnityEngine;

namespace Dominoes.UI
{
    /// <summary>
    /// Base of the full screens the UI switches between.
    /// </summary>
    public abstract class UIScreen : MonoBehaviour
    {
        public enum Name
        {
            Main,
            Game
        }

        /// <summary>
        /// Identifies the screen.
        /// </summary>
        public abstract Name GetName { get; }
    }
}
