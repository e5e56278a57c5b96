/*
 * Serializable holder for a position, a rotation and a rotation speed.
 */
using System;
using UnityEngine;

[Serializable]
public class PositionAndRotationVectors
{
    public Vector3 Position;
    public Vector3 Rotation;
    public float SpeedRotation;
}
