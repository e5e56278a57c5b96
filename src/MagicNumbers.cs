/*
 * Holds shared input-axis names, object tags, conversion rates and two helpers for distance and
 * launch force.
 */
using UnityEngine;

public static class MagicNumbers
{
    public const string AxisX = "Mouse X";
    public const string AxisY = "Mouse Y";
    public const string AxisDistanceFingers = "DistanceFinger";

    public const string TagManikin = "Manikin";
    public const string TagCar = "Car";
    public const string TagBreakedPartCar = "BreakedPartCar";
    public const string TagDestroyedBox = "DestroyedBox";

    public const float TotalScoreToMoney = 100;

    public const float HitPointsToDiamonds = 500;
    public const float SecondToDiamonds = 5;

    public const int MaxManikinAds = 10;

    public const string TimerFewManikin = "FewManikin";

    public const float KMPH = 3.6f;

    public static float ConvertToRealMetras(float distance)
    {
        // Divides by six: 12 units give 2.
        return distance * 1 / 6f;
    }

    public static Vector3 GetForceFlyManikin(float currentSpeed)
    {
        // ff is 30 times speed, so speed 10 gives (0, 600, 300), twice as much lift as forward
        // push.
        float ff = (300 * currentSpeed) / 10;
        return new Vector3(0, ff * 2, ff);
    }
}
