// Stand-in for Unity's Resources: host-registered assets and JSON data assets under Engine.ResourcesPath.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance) => Assets.Load(path, systemTypeInstance);

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var list = new List<T>();
            foreach (var o in Assets.LoadAll(path, typeof(T))) list.Add((T)o);
            return list.ToArray();
        }

        /// <summary>Every live object of type T: loaded assets, prefabs and scene objects, inactive ones too.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var o in Engine.AllObjects()) if (o is T t) list.Add(t);
            return list.ToArray();
        }
    }
}
