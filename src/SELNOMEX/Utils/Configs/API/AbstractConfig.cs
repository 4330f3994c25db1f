using UnityEngine;

namespace SELNOMEX.Utils.Configs.API
{
    /// <summary>
    /// Base of every config asset. ValidateConfig rebuilds whatever a config derives from its
    /// serialized values; it runs after remote values are applied.
    /// </summary>
    public abstract class AbstractConfig : ScriptableObject
    {
        public virtual void ValidateConfig()
        {
        }
    }
}
