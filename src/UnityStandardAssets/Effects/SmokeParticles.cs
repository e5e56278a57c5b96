using UnityEngine;


namespace UnityStandardAssets.Effects
{
    public class SmokeParticles : MonoBehaviour
    {
        public AudioClip[] extinguishSounds;            // A random clip is chosen from this array and played when the smoke is extinguished

        private void Start ()
        {
            // choose a random sounds and play it:
            // we can't use Play on awake because the particle system might be pooled, and need
            // to play the sound again when enabled.
            GetComponent<AudioSource>().clip = extinguishSounds[Random.Range (0, extinguishSounds.Length)];
            GetComponent<AudioSource>().Play ();
        }
    }
}
