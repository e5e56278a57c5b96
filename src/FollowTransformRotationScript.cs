/*
 * Turns this object each physics step, also in edit mode, toward the target's position plus
 * Offset; the blend is smoothed frame time times speed, clamped so values of one or more snap.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FollowTransformRotationScript : MonoBehaviour, IFollowTransform
{
    public Transform TargetTransform;
    public Vector3 Offset;
    private Transform my;

    public float speed = 1f;

    void Awake()
    {
        my = GetComponent<Transform>();
    }

    void FixedUpdate()
    {
        if (TargetTransform == null)
            return;
        my.rotation = Quaternion.Lerp(my.rotation, Quaternion.LookRotation(TargetTransform.position + Offset - my.position), Time.smoothDeltaTime * speed);
    }

    public Transform SetTarget { set { TargetTransform = value; } }

}
