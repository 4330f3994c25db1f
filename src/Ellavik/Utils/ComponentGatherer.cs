/*
 * Collects every component of type T in one scene by searching each root object and its
 * descendants in turn, so results follow root order; findInactive decides whether inactive objects
 * are searched.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Ellavik.Utils
{
    public static class ComponentGatherer
    {
        public static List<T> FindAllComponents<T>(bool findInactive, Scene scene)
        {
            var components = new List<T>();
            var rootObjects = scene.GetRootGameObjects();
            foreach (var rootObject in rootObjects)
            {
                var rootComponents = rootObject.transform.GetComponentsInChildren<T>(findInactive);
                if (rootComponents != null && rootComponents.Length > 0)
                {
                    components.AddRange(rootComponents);
                }
            }

            return components;
        }
    }
}
