/*
 * Base for components that apply scheme colors to one target component; subclasses report their
 * keys and handle both full updates and single-key updates from ColorMediator.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ellavik.UUI.Colors
{
    public abstract class ColorTweaker<T> : MonoBehaviour, IColorTweaker where T : MonoBehaviour
    {
        #region Field(s)

        [SerializeField]
        protected T target;

        #endregion
        #region Properties

        /// <summary>
        /// Uses the inspector-assigned target, or else fetches and caches one from the same
        /// GameObject; yields null when no such component exists.
        /// </summary>
        protected T TweakerTarget
        {
            get
            {
                if (target == null)
                {
                    return target = GetComponent<T>();
                }

                return target;
            }
        }

        #endregion
        #region Method(s)

        public abstract void UpdateColors(ColorBroker broker);
        public abstract void UpdateColor(ColorKey key, Color color);
        public abstract IEnumerable<ColorKey> GetKeys();

        #endregion
    }
}
