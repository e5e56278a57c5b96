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

        // The position sits SphereOffset units behind the target along its forward axis. It goes
        // through the parent to world space when there is a parent, and Offset is then added in
        // world space.
        var pos = TargetTransform.localPosition - TargetTransform.forward * SphereOffset;
        my.position = TargetTransform.parent == null ? pos + Offset : TargetTransform.parent.TransformPoint(pos) + Offset;
    }

    public Transform SetTarget { set { TargetTransform = value; } }


}
