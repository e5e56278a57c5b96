// Stand-in for Unity's engine (UnityEngine.Collision and ContactPoint): plain data; the stand-in never collides, tests build these.
namespace UnityEngine
{
    public struct ContactPoint
    {
        public Vector3 point { get; set; }

        public ContactPoint(Vector3 point)
        {
            this.point = point;
        }
    }

    public class Collision
    {
        private Rigidbody body;

        public Collision()
        {
        }

        public Collision(Collider collider, Vector3 impulse, Vector3 point)
        {
            this.collider = collider;
            this.impulse = impulse;
            contacts = new ContactPoint[] { new ContactPoint(point) };
        }

        public Collider collider { get; set; }
        public Vector3 impulse { get; set; }

        // One contact at the origin unless set.
        public ContactPoint[] contacts { get; set; } = new ContactPoint[] { new ContactPoint() };

        // Defaults to the collider's attached Rigidbody, as in Unity.
        public Rigidbody rigidbody
        {
            get
            {
                if (body != null)
                {
                    return body;
                }
                return collider != null ? collider.attachedRigidbody : null;
            }
            set { body = value; }
        }

        // The hit body's transform, or the collider's when there is no body.
        public Transform transform
        {
            get
            {
                Rigidbody rb = rigidbody;
                if (rb != null)
                {
                    return rb.transform;
                }
                return collider != null ? collider.transform : null;
            }
        }
    }
}
