/*
 * Static steering and input gate. Gas and nitro are passed through only while control is caught.
 * The steer angle eases, on each read, toward the value stored by SetRotateValue, or back toward
 * zero once control is released.
 */
using UnityEngine;
using UnityEngine.UI;

public static class ControlLogic
{
    static float speedSteerAngleChange = 3f;
    static Matrix4x4 calibrationMatrix;

    static bool isCatchControl;
    static float steerAngle;
    static float rotateValue;

    public static Vector3 GetAccelerometerValue()
    {
        return new Vector3(rotateValue, 0, 0);
    }

    public static void SetRotateValue(int value)
    {
        rotateValue = value;
    }

    public static float GetGasInputAccess(bool gasPressed)
    {
        return isCatchControl && gasPressed ? 1 : 0;
    }
    public static bool GetNitroInputAccess(bool nitroPressed)
    {
        return isCatchControl && nitroPressed;
    }
    public static bool GetInputAccess()
    {
        return isCatchControl;
    }

    public static float GetSteerAngle()
    {
        if (!isCatchControl)
        {
            // Each call moves steerAngle by the fraction Time.smoothDeltaTime * 3 of the remaining
            // gap. At 0.02 s that fraction is 0.06, so easing toward 1 reads 0.06 first and then
            // about 0.116. Every caller advances this shared state, so reading it several times
            // per frame eases it faster.
            return steerAngle = Mathf.Lerp(steerAngle, 0, Time.smoothDeltaTime * speedSteerAngleChange);
        }
        var accelerate = GetAccelerometerValue();
        return steerAngle = Mathf.Lerp(steerAngle, accelerate.x, Time.smoothDeltaTime * speedSteerAngleChange);
    }
    public static void CatchControl(bool value)
    {
        isCatchControl = value;
    }
}
