/*
 * Asset holding a PlayerPrefs key string, so components can share one key by reference. It
 * converts implicitly to that string and acts as its own associate key.
 */
using Ellavik.Interaction.PlayerPrefStorageSys.DefaultsManagement;
using UnityEngine;

namespace Ellavik.Interaction.PlayerPrefStorageSys
{
    [CreateAssetMenu(fileName = "X-PlayerPref", menuName = "Custom/Interaction/PlayerPrefFile")]
    public class PlayerPrefKey : ScriptableObject, IPlayerPrefKeyAssociate
    {
        [SerializeField] private string key;

        public string Key => key;

        PlayerPrefKey IPlayerPrefKeyAssociate.Key => this;

        public static implicit operator string(PlayerPrefKey key) => key.Key;
    }
}
