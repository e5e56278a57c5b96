using UnityEngine;

namespace UnityStandardAssets.Effects
{
    public class ParticleSystemMultiplier : MonoBehaviour
    {
        // a simple script to scale the size, speed and lifetime of a particle system
        public float multiplier = 1f;

        private void Start()
        {
            var systems = GetComponentsInChildren<ParticleSystem>();
            foreach (var system in systems)
            {
                ParticleSystem.MainModule main = system.main;
                main.startSizeMultiplier = multiplier;
                main.startSpeedMultiplier = multiplier;
                // Lifetime moves only half way toward the multiplier. Example: multiplier 3 gives
                // 2, and 0.5 gives 0.75.
                main.startLifetimeMultiplier = Mathf.Lerp(multiplier, 1, 0.5f);
                // Clear and restart so particles already emitted don't keep their old settings.
                system.Clear();
                system.Play();
            }
        }
    }
}
