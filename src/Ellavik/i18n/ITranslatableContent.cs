using Ellavik.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Ellavik.i18n
{
    /// <summary>
    /// An interface that must be implemented by the TranslationManager's target objects.
    /// </summary>
    public interface ITranslatableContent 
    {
        /// <summary>
        /// Called with a translation key so the object can refresh its shown value.
        /// </summary>
        void UpdateTranslation (string key);
        /// <summary>
        /// Check whether this object's value is up to date with the TranslationManager.
        /// </summary>
        /// <param name="key"> The key. </param>
        /// <returns> True if up to date, false if not. </returns>
        bool IsUpToDate(string key);
    }
}
