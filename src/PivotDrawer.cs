/*
 * Draws a red gizmo sphere of radius 0.2 at this object's world position; needs a parent.
 */
using UnityEngine;

public class PivotDrawer : MonoBehaviour {

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(transform.parent.TransformPoint(transform.localPosition), 0.2f);
    }
}
