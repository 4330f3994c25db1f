/*
 * Finds and caches one loaded object per type T. The first search that succeeds stores the object,
 * runs the optional callback on it, and rewires get and getWithCallback to return the cache. A
 * failed search logs an error, returns null and leaves the delegates searching on later calls.
 */
using System;
using UnityEngine;

namespace Ellavik.Utils
{
    [Serializable]
    public class StringUnityEvent : UnityEngine.Events.UnityEvent<string>
        { }

    public static class StaticObject<T> where T : UnityEngine.Object
    {
        private static T instance = default(T);
        public static Func<Action<T>, T> getWithCallback = Find;
        public static Func<T> get = () => Find(null);

        private static T Find(Action<T> initializationCallback = null)
        {
            T[] objects = Resources.FindObjectsOfTypeAll<T>();
            if (objects.Length > 0)
            {
                instance = objects[0];
                if (initializationCallback != null)
                {
                    initializationCallback(instance);
                }

                get = () => instance;
                getWithCallback = (Action<T> a) => instance;

                return instance;
            }

            Debug.LogError("No T found, returning null value");
            return default(T);
        }

    }
}
