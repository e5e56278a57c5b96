/*
 * Stops new particles on every ParticleSystem under this object when Extinguish is called;
 * particles already emitted live out their lifetime.
 */
using UnityEngine;


namespace UnityStandardAssets.Effects
{
    public class ExtinguishableParticleSystem : MonoBehaviour
    {
        public float multiplier = 1f;

        private ParticleSystem[] m_Systems;

        private void Start()
        {
            m_Systems = GetComponentsInChildren<ParticleSystem>();
        }

        /// <summary>
        /// Start must have run first, since m_Systems is null until then.
        /// </summary>
        public void Extinguish()
        {
            foreach (ParticleSystem system in m_Systems)
            {
                ParticleSystem.EmissionModule em = system.emission;
                em.enabled = false;
            }
        }
    }
}
