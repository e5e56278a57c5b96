/*
 * Keeps a visual wheel on its WheelCollider. Init caches the collider and must run before the
 * first FixedUpdate, which copies the collider's world pose onto wheelObject. The setters and
 * SetMoility write straight to the collider.
 */
using UnityEngine;

[RequireComponent(typeof(WheelCollider))]
public class Wheel : MonoBehaviour
{
    private WheelCollider wc;
    public GameObject wheelObject;

    private Quaternion quat;
    private Vector3 pos;




    public void Init()
    {
        wc = GetComponent<WheelCollider>();
    }

    private void FixedUpdate()
    {
        wc.GetWorldPose(out pos, out quat);
        wheelObject.transform.position = pos;
        wheelObject.transform.rotation = quat;
    }

    public void SetMoility(float value)
    {
        // WheelFrictionCurve is a struct, so it is copied, changed and assigned back.
        WheelFrictionCurve curve = wc.sidewaysFriction;
        curve.stiffness = value;
        wc.sidewaysFriction = curve;
    }

    #region setter

    public float motorTorque
    {
        set { wc.motorTorque = value; }
    }

    public float steerAngle
    {
        set { wc.steerAngle = value; }
    }

    #endregion
}
