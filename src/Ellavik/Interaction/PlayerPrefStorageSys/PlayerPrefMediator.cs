/*
 * Base component for reading and writing one PlayerPrefs entry whose key comes from an assigned
 * PlayerPrefKey asset. Awake caches the key string, so subclasses must call the save and load
 * helpers after Awake. Loads fall back to the default that DefaultsStorage holds for the same key
 * asset. Saves raise OnValueSaved, and subclasses call InvokeOnValueLoaded themselves once they
 * have applied a loaded value.
 */
using Ellavik.Interaction.PlayerPrefStorageSys.DefaultsManagement;
using UnityEngine;
using UnityEngine.Events;

namespace Ellavik.Interaction.PlayerPrefStorageSys
{
    [DisallowMultipleComponent]
    public class PlayerPrefMediator : MonoBehaviour, IPlayerPrefKeyAssociate
    {
        [SerializeField] private UnityEvent OnValueLoaded;
        [SerializeField] private UnityEvent OnValueSaved;
        [SerializeField] private PlayerPrefKey playerPrefKey;

        /// <summary>
        /// Null until Awake runs; every load and save uses this cached string.
        /// </summary>
        private string ppKey;

        public PlayerPrefKey Key => playerPrefKey;

        protected void Awake()
        {
            ppKey = playerPrefKey.Key;
        }
        
        protected void SaveIntValue(int value)
        {
            PlayerPrefs.SetInt(ppKey, value);
            OnValueSaved.Invoke();
        }

        protected void SaveFloatValue(float value)
        {
            PlayerPrefs.SetFloat(ppKey, value);
            OnValueSaved.Invoke();
        }

        protected void SaveStringValue(string value)
        {
            PlayerPrefs.SetString(ppKey, value);
            OnValueSaved.Invoke();
        }

        protected void SaveBoolValue(bool value)
        {
            PlayerPrefs.SetInt(ppKey, value ? 1 : 0);
            OnValueSaved.Invoke();
        }

        protected bool LoadBoolValue()
        {
            // Bools are stored as ints. A stored or default value other than 0 or 1 is logged and
            // read as false; for example, 2 yields false plus an error.
            var loadedValue = PlayerPrefs.GetInt(ppKey, DefaultsStorage.Instance.GetIntDefault(playerPrefKey));
            var value = false;
            switch (loadedValue)
            {
                case 1:
                    value = true;
                    break;
                case 0:
                    break;
                default:
                    Debug.LogError("Loaded Value from PlayerPref differs from 0 or 1", this);
                    break;
            }

            return value;
        }

        protected int LoadIntValue()
        {
            return PlayerPrefs.GetInt(ppKey, DefaultsStorage.Instance.GetIntDefault(playerPrefKey));
        }

        protected float LoadFloatValue()
        {
            return PlayerPrefs.GetFloat(ppKey, DefaultsStorage.Instance.GetFloatDefault(playerPrefKey));
        }

        protected string LoadStringValue()
        {
            return PlayerPrefs.GetString(ppKey, DefaultsStorage.Instance.GetStringDefault(playerPrefKey));
        }

        protected void InvokeOnValueLoaded()
        {
            OnValueLoaded.Invoke();
        }
    }
}
