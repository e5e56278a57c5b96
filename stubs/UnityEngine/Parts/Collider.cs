// Stand-in for Unity's engine (UnityEngine.Collider, WheelCollider, WheelFrictionCurve): shape-less colliders, no physics.
namespace UnityEngine
{
    public class Collider : Component
    {
        // The Rigidbody on this object or the nearest parent, as in Unity.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody[] bodies = t.GetComponents<Rigidbody>();
                    if (bodies.Length > 0)
                    {
                        return bodies[0];
                    }
                }
                return null;
            }
        }
    }

    public struct WheelFrictionCurve
    {
        public float stiffness { get; set; }
    }

    public class WheelCollider : Collider
    {
        public float motorTorque { get; set; }
        public float steerAngle { get; set; }
        public WheelFrictionCurve sidewaysFriction { get; set; } = new WheelFrictionCurve { stiffness = 1f };

        // No suspension: the wheel sits where its transform is.
        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            pos = transform.position;
            quat = transform.rotation;
        }
    }
}
