// Stand-in for Unity's AudioSource and AudioClip: playing prints the clip's name.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal AudioClip() { }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }

        internal static AudioClip Blank(string name) => new AudioClip { name = name };
    }

    public sealed class AudioSource : Behaviour
    {
        /// <summary>
        /// Prints the clip's name; no sound plays, unlike Unity.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { if (clip != null) Console.WriteLine("[Sound] " + clip.name); }
    }
}
