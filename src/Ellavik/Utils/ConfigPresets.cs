/*
 * Asset that stores a set of config presets and a mode for applying them; this class only holds
 * the serialized data.
 */
using UnityEngine;

namespace Ellavik.Utils
{
    [CreateAssetMenu(fileName = "ConfigPresets", menuName = "Configs/ConfigPresets")]
    public class ConfigPresets : ScriptableObject
    {
        #region Field(s)

        [SerializeField]
        private ConfigPreset[] presets;
        [SerializeField]
        private PresetApplyMode presetApplyMode;

        #endregion

        private enum PresetApplyMode
        {
            Automatic, ForceDev, ForceProd
        }
    }
}
