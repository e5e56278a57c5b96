using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.Effects
{
    public class ExplosionPhysicsForce : MonoBehaviour
    {
        public float explosionForce = 4f;                       // Power of the explosion force to be applied to nearby objects

        public ExplosionPhysicsForce() {}

        /// <summary>
        /// Expects a ParticleSystemMultiplier on the same object.
        /// </summary>
        private IEnumerator Start ()
        {
	        // wait one frame because some explosions instantiate debris which should then
	        // be pushed by physics force
            yield return null;

            float multiplier = GetComponent<ParticleSystemMultiplier> ().multiplier;
	        // Radius, force and upward lift all scale with the multiplier. Example: multiplier 2
	        // gives radius 20, force 8 with the default 4, and upward modifier 2.
	        float r = 10 * multiplier;
            var cols = Physics.OverlapSphere (transform.position, r);
            var rigidbodies = new List<Rigidbody> ();
            foreach (var col in cols)
            {
                // Collect each rigidbody once, so a body with several colliders is pushed only
                // once.
                if (col.attachedRigidbody != null && !rigidbodies.Contains (col.attachedRigidbody))
                {
                    rigidbodies.Add (col.attachedRigidbody);
                }
            }
            foreach (var rb in rigidbodies)
            {
                rb.AddExplosionForce (explosionForce * multiplier, transform.position, r, 1.0f * multiplier, ForceMode.Impulse);
            }
        }
    }
}
