/*
 * Asset used as the identity of one color slot: schemes and tweakers match colors by the ColorKey
 * asset itself, while Value only stores a serialized string.
 */
using UnityEngine;

namespace Ellavik.UUI.Colors
{
    [ExecuteAlways]
    [CreateAssetMenu(fileName = "ColorKey-", menuName = "Custom/UUI/Color Key")]
    public class ColorKey : ScriptableObject
    {
        #region Field(s)

        private const string PREFIX = "ColorKey-";

        [SerializeField]
        private string value;

        #endregion
        #region Properties

        public string Value
        {
            get
            {
                return value;
            }
        }

        #endregion
    }
}
