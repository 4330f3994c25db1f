using System;

namespace Ellavik.Utils
{
    /// <summary>
    /// One config with its development and production variants, chosen by ConfigPresets' apply
    /// mode.
    /// </summary>
    [Serializable]
    public class ConfigPreset
    {
    }
}
