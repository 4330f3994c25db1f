using System;
using System.Collections.Generic;
using UnityEngine;

namespace SELNOMEX.Utils.Configs.API
{
    /// <summary>
    /// Finds config assets by type. Each config is loaded from Resources under its type name, e.g.
    /// "HockeyAppConfig", and cached once found; a missing one is looked up again on the next call.
    /// </summary>
    public static class HConfigs
    {
        private static readonly Dictionary<Type, AbstractConfig> configs = new Dictionary<Type, AbstractConfig>();

        /// <summary>
        /// Returns null when no asset of that type exists.
        /// </summary>
        public static T GetConfig<T>() where T : AbstractConfig
        {
            if (configs.TryGetValue(typeof(T), out AbstractConfig cached) && cached != null)
            {
                return (T) cached;
            }

            T config = Resources.Load<T>(typeof(T).Name);
            if (config != null)
            {
                configs[typeof(T)] = config;
            }

            return config;
        }

        public static bool HasConfig<T>() where T : AbstractConfig
        {
            return GetConfig<T>() != null;
        }
    }
}
