/*
 * Maps a single float angle onto one local Euler axis of a transform, scaled by mul. Init picks
 * the axis setter once and must run before SetRotateAngle, which calls that setter directly.
 */
using UnityEngine;
using DG.Tweening;
[System.Serializable]
public class RotateWheelDriverObject
{

    [SerializeField]
    private Transform subject;

    [SerializeField]
    private AxisConstraint axis;

    private System.Action<float> Rotate;

    [SerializeField]
    private float mul = 1f;

    public void Init()
    {
        if(subject == null)
        {
            throw new UnityException("Нет трансформа");
        }
        switch (axis)
        {
            case AxisConstraint.X:
                Rotate = RotateX;
                break;
            case AxisConstraint.Y:
                Rotate = RotateY;
                break;
            case AxisConstraint.Z:
                Rotate = RotateZ;
                break;
            default:
                // Any axis value other than a single X, Y or Z, including combined flags, makes
                // rotation a no-op.
                Rotate = (float angle)=> { };
                break;               
        }
    }

    public void SetRotateAngle(float angle)
    {
        Rotate(angle);
    }

    void RotateX(float angle)
    {
        // The angle is scaled before use, so 30 with mul -1 gives -30.
        subject.localEulerAngles = subject.localEulerAngles.SetX(angle * mul);
    }

    void RotateY(float angle)
    {
        subject.localEulerAngles = subject.localEulerAngles.SetY(angle * mul);
    }

    void RotateZ(float angle)
    {
        subject.localEulerAngles = subject.localEulerAngles.SetZ(angle * mul);
    }

}
