// Stand-in for Unity's SceneManagement: scenes the host registers, loaded by name.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal readonly SceneData m_Data;
        internal Scene(SceneData data) { m_Data = data; }

        public string name => m_Data?.name;

        public GameObject[] GetRootGameObjects()
        {
            var list = new List<GameObject>();
            if (m_Data != null)
                foreach (var go in Engine.s_GameObjects)
                    if (go.transform.parent == null && go.m_Scene == m_Data && !go.m_Destroyed) list.Add(go);
            return list.ToArray();
        }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Starts loading a registered scene; it is built and sceneLoaded raised on the next frame.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Engine.RequestSceneLoad(sceneName, mode);

        internal static void RaiseSceneLoaded(Scene scene, LoadSceneMode mode) => sceneLoaded?.Invoke(scene, mode);
        internal static void Reset() => sceneLoaded = null;
    }
}
