/*
 * Plays a tile-drawn clip and a tile-laid clip through one shared AudioSource, which callers reach
 * via the static Instance that Awake sets.
 */
using UnityEngine;

namespace Dominoes
{
    /// <summary>
    /// Plays the game's sound effects.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        public static SoundManager Instance { get; private set; }

        [SerializeField] private AudioSource audioSource;

        [SerializeField] private AudioClip getTileClip;

        [SerializeField] private AudioClip putTileClip;

        public void PlayGetTile()
        {
            // PlayOneShot plays the clip over any sound already playing instead of cutting it off.
            audioSource.PlayOneShot(getTileClip);
        }

        public void PlayPutTile()
        {
            audioSource.PlayOneShot(putTileClip);
        }

        private void Awake()
        {
            Instance = this;
        }
    }
}
