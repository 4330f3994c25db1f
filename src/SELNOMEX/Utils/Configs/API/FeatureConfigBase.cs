using UnityEngine;

namespace SELNOMEX.Utils.Configs.API
{
    /// <summary>
    /// Config of a feature module; AutoInit tells the module to start itself at launch.
    /// </summary>
    public abstract class FeatureConfigBase : AbstractConfig
    {
        public bool AutoInit => autoInit;

        [SerializeField] private bool autoInit;
    }
}
