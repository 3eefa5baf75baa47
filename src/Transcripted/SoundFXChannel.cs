/*
 * Plays one-shot clips on one audio source taken from the camera manager, with optional throttling
 * by key. A play that passes a nonzero inhibit value and a key blocks later throttled plays under
 * that key until Update has counted the value down to zero. Update must run once per tick for the
 * counters to drain.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Transcripted
{
    class SoundFXChannel
    {
        public AudioSource audioSource;
        /// <summary>
        /// Remaining inhibit ticks per key; entries stay at zero once drained and are never
        /// removed.
        /// </summary>
        private Dictionary<string, int> inhibitedFXs;

        public SoundFXChannel()
        {
            audioSource = Main.ROOT.camManager.addAudioSource();
            inhibitedFXs = new Dictionary<string, int>();
        }

        public float volume
        {
            get
            {
                return this.audioSource.volume;
            }
            set
            {
                this.audioSource.volume = value;
            }
        }

        public void Update()
        {
            // Keys are gathered first because writing to the dictionary while enumerating it
            // invalidates the enumerator.
            List<string> sounds = new List<string>();
            foreach (KeyValuePair<string, int> keyValue in inhibitedFXs)
            {
                if (keyValue.Value > 0)
                {
                    sounds.Add(keyValue.Key);
                }
            }
            foreach (string sound in sounds)
            {
                inhibitedFXs[sound]--;
            }
        }

        public void PlayOneShot(AudioClip p_audioClip, int p_inhibValue = 0, string p_inhibKey = null)
        {
            // Only throttled calls are checked: a call with inhibit value 0 or no key plays even
            // while its key is still counting down. Example: PlayOneShot(clip, 10, "hit") blocks
            // further throttled "hit" plays for the next 10 Update calls.
            if (p_inhibValue != 0 && p_inhibKey != null && inhibitedFXs.ContainsKey(p_inhibKey) && inhibitedFXs[p_inhibKey] > 0)
            {
                return;
            }
            audioSource.PlayOneShot(p_audioClip);


            if (p_inhibValue != 0 && p_inhibKey != null)
            {
                if (inhibitedFXs.ContainsKey(p_inhibKey))
                {
                    // Overwrites rather than adds, so the count restarts at the new value.
                    inhibitedFXs[p_inhibKey] = p_inhibValue;
                }
                else
                {
                    inhibitedFXs.Add(p_inhibKey, p_inhibValue);
                }
            }
        }
    }
}
