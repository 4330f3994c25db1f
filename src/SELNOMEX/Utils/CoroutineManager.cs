using System.Collections;
using UnityEngine;

namespace SELNOMEX.Utils
{
    /// <summary>
    /// Runs coroutines on a hidden runner that survives scene loads, so a routine keeps going after
    /// the object that started it is destroyed. The runner is created on first use.
    /// </summary>
    public static class CoroutineManager
    {
        private static CoroutineRunner runner;

        public static Coroutine StartCoroutine(IEnumerator routine)
        {
            // Unity's null check also catches a runner destroyed by a scene teardown.
            if (runner == null)
            {
                var runnerObject = new GameObject(nameof(CoroutineManager));
                Object.DontDestroyOnLoad(runnerObject);
                runner = runnerObject.AddComponent<CoroutineRunner>();
            }

            return runner.StartCoroutine(routine);
        }

        /// <summary>
        /// Empty host component; it only owns the coroutines.
        /// </summary>
        private class CoroutineRunner : MonoBehaviour
        {
        }
    }
}
