/*
 * On Awake, sets the sibling Rigidbody's centre of mass to a serialized local point and draws that
 * point as a red wire gizmo. SetCenter fetches the Rigidbody on first use.
 */
using UnityEngine;
public class RigidBodyCenterOfMass : MonoBehaviour
{
    Rigidbody rb;

    [SerializeField]
    Vector3 pivot;
    void Awake()
    {
        SetCenter(pivot);

    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.TransformPoint(pivot), 0.2f);
    }

    public void SetCenter(Vector3 newCenter)
    {
        if (rb == null)
            rb = GetComponent<Rigidbody>();

        rb.centerOfMass = newCenter;
    }
}
