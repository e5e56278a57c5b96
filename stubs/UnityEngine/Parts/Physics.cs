// Stand-in for Unity's engine (UnityEngine.Physics and RaycastHit): no physics world, so queries find nothing.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Rigidbody rigidbody { get; set; }
    }

    public static class Physics
    {
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return new Collider[0];
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance)
        {
            return new RaycastHit[0];
        }
    }
}
