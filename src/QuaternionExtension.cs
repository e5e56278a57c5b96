/*
 * Builds a rotation from an angle in degrees. Each nonzero axis component becomes axis times
 * sin(angle/2), zero components keep old's value, and w becomes cos(angle/2). For example, 90°
 * about (0,1,0) gives y and w of about 0.707.
 */
using UnityEngine;

public static class QuaternionExtension
{
    public static Quaternion RotateAround(this Quaternion old, float angle, Vector3 axis)
    {
        float angleInRad = angle * Mathf.Deg2Rad;
        float sinA = Mathf.Sin(angleInRad / 2);
        float cosA = Mathf.Cos(angleInRad / 2);

        old.x = axis.x == 0 ? old.x : axis.x * sinA;
        old.y = axis.y == 0 ? old.y : axis.y * sinA;
        old.z = axis.z == 0 ? old.z : axis.z * sinA;
        old.w = cosA;
        return old;
    }
}
