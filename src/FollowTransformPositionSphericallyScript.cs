using UnityEngine;

[ExecuteInEditMode]
public class FollowTransformPositionSphericallyScript : MonoBehaviour, IFollowTransform
{
    public Transform TargetTransform;
    public Vector3 Offset;
    private Transform my;

    public SphericalCoordinates sc;
    public float SphereOffset = 3;

    void Awake()
    {
        my = GetComponent<Transform>();
    }

    void FixedUpdate()
    {
        if (TargetTransform == null)
            return;

        // The position sits SphereOffset units behind the target along its forward axis, both in
        // world space, and Offset is then added in world space.
        var pos = TargetTransform.position - TargetTransform.forward * SphereOffset;
        my.position = pos + Offset;
    }

    public Transform SetTarget { set { TargetTransform = value; } }


}
