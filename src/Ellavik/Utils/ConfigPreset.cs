using System;
using SELNOMEX.Utils.Configs.API;
using UnityEngine;

namespace Ellavik.Utils
{
    /// <summary>
    /// One config with its development and production variants, chosen by ConfigPresets' apply
    /// mode.
    /// </summary>
    [Serializable]
    public class ConfigPreset
    {
        [SerializeField]
        private AbstractConfig target;
        [SerializeField]
        private AbstractConfig devPreset;
        [SerializeField]
        private AbstractConfig prodPreset;
    }
}
