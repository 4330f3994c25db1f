/*
 * Gives each subclass a lazily found instance: the first loaded asset of type T, or null if none
 * is loaded.
 */
using UnityEngine;
using System.Linq;
public abstract class SingletonScriptableObject<T> : ScriptableObject where T : ScriptableObject {
    private static T instance;
    public static T Instance
    {
        get
        {
            if (!instance)
            {
                instance = Resources.FindObjectsOfTypeAll<T>().FirstOrDefault();
            }
            return instance;
        }
    }
}
