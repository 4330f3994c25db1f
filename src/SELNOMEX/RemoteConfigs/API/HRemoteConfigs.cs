using SELNOMEX.Utils.Configs.API;
using JetBrains.Annotations;
using UnityEngine.Events;

namespace SELNOMEX.RemoteConfigs.API
{
    /// <summary>
    /// Static entry point to the registered remote configs service. It relays the service's events;
    /// without a service a fetch fails at once, so listeners waiting for a result still get one.
    /// </summary>
    public static class HRemoteConfigs
    {
        [PublicAPI]
        public static event UnityAction OnInitComplete;
        [PublicAPI]
        public static event UnityAction OnFetchComplete;
        [PublicAPI]
        public static event UnityAction OnFetchFail;

        private static IRemoteConfigsService service;

        [PublicAPI]
        public static bool IsInitialized => service != null && service.IsInitialized;

        /// <summary>
        /// Only the first service is kept. If it is already initialized, OnInitComplete is raised
        /// right away.
        /// </summary>
        [PublicAPI]
        public static void RegisterService(IRemoteConfigsService remoteConfigsService)
        {
            if (service != null)
                return;

            service = remoteConfigsService;
            service.OnInitComplete += () => OnInitComplete?.Invoke();
            service.OnFetchComplete += () => OnFetchComplete?.Invoke();
            service.OnFetchFailed += () => OnFetchFail?.Invoke();

            if (service.IsInitialized)
                OnInitComplete?.Invoke();
        }

        [PublicAPI]
        public static void Fetch()
        {
            if (service == null)
            {
                OnFetchFail?.Invoke();
                return;
            }

            service.Fetch();
        }

        /// <summary>
        /// Leaves the config as it is when no service is registered.
        /// </summary>
        [PublicAPI]
        public static void ApplyConfig<T>(ref T config) where T : AbstractConfig
        {
            service?.ApplyConfig(ref config);
        }
    }
}
