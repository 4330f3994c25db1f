/*
 * Pushes the active scheme's colors to the color tweakers beneath this object. On enable it
 * subscribes to ColorBroker.OnColorChanged and applies the whole scheme at once. After that, each
 * announced key/color pair goes only to tweakers whose GetKeys contains that key. It runs in edit
 * mode as well, so scheme changes show in the editor.
 */
using System.Linq;
using UnityEngine;

namespace Ellavik.UUI.Colors
{
    [ExecuteInEditMode]
    public class ColorMediator : MonoBehaviour
    {
        #region Field(s)

        [SerializeField]
        private IColorTweaker[] colorTweakers;
        /// <summary>
        /// When set, the tweakers are gathered once and reused, so tweakers added later are not
        /// reached; when clear, each read of Children searches the hierarchy again, inactive
        /// objects included.
        /// </summary>
        [SerializeField]
        private bool persistentStructure;

        #endregion
        #region Properties

        public ColorBroker Broker
        {
            get
            {
                return ColorBroker.GetActive();
            }
        }

        private IColorTweaker[] Children
        {
            get
            {
                if (!persistentStructure)
                {
                    return GetComponentsInChildren<IColorTweaker>(true);
                }

                return colorTweakers ?? (colorTweakers = GetComponentsInChildren<IColorTweaker>(true));
            }
        }

        #endregion
        #region Method(s)

        private void OnEnable()
        {
            ColorBroker.OnColorChanged += UpdateChildren;
            // Applies the full scheme right away, because color events raised while this was
            // disabled were missed.
            UpdateChildren();
        }

        private void OnDisable()
        {
            ColorBroker.OnColorChanged -= UpdateChildren;
        }

        private void UpdateChildren()
        {
            if (Children == null)
            {
                return;
            }

            for (int i = 0; i < Children.Length; i++)
            {
                Children[i].UpdateColors(Broker);
            }
        }

        private void UpdateChildren(ColorKey key, Color color)
        {
            if (Children == null)
            {
                return;
            }

            for (int i = 0; i < Children.Length; i++)
            {
                if (!Children[i].GetKeys().Contains(key))
                {
                    continue;
                }

                Children[i].UpdateColor(key, color);
            }
        }

        #endregion
    }
}
