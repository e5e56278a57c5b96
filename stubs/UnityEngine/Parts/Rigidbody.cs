// Stand-in for Unity's engine (UnityEngine.Rigidbody): body state kept as data; forces change velocity at once, nothing is simulated.
using System;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public Vector3 centerOfMass { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }

        // Force and Acceleration act over one physics step; Impulse and VelocityChange at once.
        // Kinematic bodies ignore forces, as in Unity.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic)
            {
                return;
            }
            switch (mode)
            {
                case ForceMode.Force:
                    velocity = velocity + force * (Time.fixedDeltaTime / mass);
                    break;
                case ForceMode.Acceleration:
                    velocity = velocity + force * Time.fixedDeltaTime;
                    break;
                case ForceMode.Impulse:
                    velocity = velocity + force * (1f / mass);
                    break;
                default:
                    velocity = velocity + force;
                    break;
            }
        }

        // Pushes away from the explosion (lowered by upwardsModifier), fading linearly to zero at
        // the radius; nothing beyond the radius.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 center = explosionPosition;
            center.y -= upwardsModifier;
            Vector3 away = transform.position - center;
            float distance = away.magnitude;
            if (explosionRadius > 0f && distance > explosionRadius)
            {
                return;
            }
            float fade = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            Vector3 direction = distance > 0f ? away * (1f / distance) : Vector3.up;
            AddForce(direction * (explosionForce * fade), mode);
        }
    }
}
