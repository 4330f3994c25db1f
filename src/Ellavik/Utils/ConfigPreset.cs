using System;

namespace Ellavik.Utils
{
    /// <summary>
    /// An entry of ConfigPresets' list; nothing reads its contents.
    /// </summary>
    [Serializable]
    public class ConfigPreset
    {
    }
}
