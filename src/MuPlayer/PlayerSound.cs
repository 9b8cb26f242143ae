/*
 * Gives the object its own AudioSource, preloaded with the soil walking clip, and plays, loops or
 * stops it; the set property swaps clips only when the requested sound differs from the last one.
 */
using UnityEngine;
using Util;

namespace MuPlayer
{
    public class PlayerSound : MonoBehaviour
    {
        private AudioSource source;
        private Sounds.Player lastSound = Sounds.Player.WalkSoil;

        void Awake()
        {
            source = gameObject.AddComponent<AudioSource>();
            source.playOnAwake = false;
            source.clip = Audio.Get(lastSound);
        }

        public void Play(Sounds.Player sound)
        {
            set = sound;
            source.Play();
        }

        /// <summary>
        /// Replays whatever clip was last set, with looping switched as given.
        /// </summary>
        public void Play(bool loop)
        {
            source.loop = loop;
            source.Play();
        }

        public void Stop()
        {
            source.Stop();
        }

        public Sounds.Player set
        {
            set
            {
                if (lastSound != value)
                {
                    source.clip = Audio.Get(value);
                    lastSound = value;
                }
            }
        }

        public float volume
        {
            set { source.volume = value; }
        }
    }
}
