/*
 * Contract for a remote config service: Fetch starts retrieval, events report init completion,
 * fetch success or failure, and configs are read as JSON strings.
 */
using System.Collections.Generic;
using SELNOMEX.Utils.Configs.API;
using UnityEngine.Events;

namespace SELNOMEX.RemoteConfigs.API
{
    public interface IRemoteConfigsService
    {
        bool IsInitialized { get; }
        event UnityAction OnInitComplete;
        event UnityAction OnFetchComplete;
        event UnityAction OnFetchFailed;

        void Fetch();
        Dictionary<string, string> GetConfigJSONs();
        string GetConfigJSON(string configId);
        /// <summary>
        /// Takes the config by ref, so an implementation can replace the caller's variable itself;
        /// T must derive from AbstractConfig.
        /// </summary>
        void ApplyConfig<T>(ref T config) where T : AbstractConfig;
    }
}
