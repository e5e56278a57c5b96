using System;
using UnityEngine;

/// <summary>
/// A plain serializable vector for data assets, used wherever a Vector3 is expected.
/// </summary>
[Serializable]
public struct MyVector3
{
    public float x;
    public float y;
    public float z;

    public static implicit operator Vector3(MyVector3 value)
    {
        return new Vector3(value.x, value.y, value.z);
    }
}
