using SELNOMEX.Utils.Configs.API;
using UnityEngine;

namespace SELNOMEX.Utils.AndroidManifest
{
    // ReSharper disable once InconsistentNaming - can't rename - used by other projects
    public abstract class AndroidManifestKeysConfig : FeatureConfigBase
    {
        /// <summary>
        /// Each subclass names its own template; the update switch is set in the inspector.
        /// </summary>
        public abstract string AndroidManifestTemplatePath { get; }
        public bool AutoUpdateAndroidManifest => autoUpdateAndroidManifest;

        [SerializeField] private bool autoUpdateAndroidManifest;
    }
}
