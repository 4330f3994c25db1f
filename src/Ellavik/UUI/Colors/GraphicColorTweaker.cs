/*
 * Drives a UI Graphic's color from a single color key.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Ellavik.UUI.Colors
{
    [RequireComponent(typeof(Graphic))]
    [ExecuteInEditMode]
    public class GraphicColorTweaker : ColorTweaker<Graphic>
    {
        #region Field(s)

        [SerializeField]
        private ColorKey key;

        private ColorKey[] keys;

        #endregion
        #region Method(s)

        public override void UpdateColors(ColorBroker broker)
        {
            SetColor(broker[key]);
        }

        /// <summary>
        /// Ignores key and applies color as it is, relying on the caller to send only keys from
        /// GetKeys, as ColorMediator does.
        /// </summary>
        public override void UpdateColor(ColorKey key, Color color)
        {
            SetColor(color);
        }

        public override IEnumerable<ColorKey> GetKeys()
        {
            // Cached on the first call, so a later change to key is not reflected in the reported
            // keys.
            return keys ?? (keys = new[] { key });
        }

        private void SetColor(Color color)
        {
            TweakerTarget.color = color;
        }

        #endregion
    }
}
