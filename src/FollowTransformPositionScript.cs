/*
 * Snaps this object onto the target's position each LateUpdate, also in edit mode, and can copy
 * its rotation.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FollowTransformPositionScript : MonoBehaviour, IFollowTransform
{
    public Transform TargetTransform;
    public Vector3 Offset;
    private Transform my;

    public bool RepeatRotation;
    public float Speed;

    void Awake()
    {
        my = GetComponent<Transform>();
    }

    void LateUpdate()
    {
        if (TargetTransform==null)
            return;
        
        my.position = TargetTransform.position;
        if (RepeatRotation)
        {
            // Speed 0 copies the rotation at once; otherwise it eases toward the target's facing,
            // with up flipped when the target's up points downward.
            my.rotation = Speed == 0 ? TargetTransform.rotation: Quaternion.Lerp(my.rotation, Quaternion.LookRotation(TargetTransform.forward, TargetTransform.up*(Vector3.Dot(TargetTransform.up, Vector3.up) < 0?-1:1)), Time.deltaTime * Speed);
        }
    }

    public Transform SetTarget { set { TargetTransform = value; } }


}
