// Stand-in for DOTween (DG.Tweening enums and delegates): replaces DOTween; only the members the game uses.
using System;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate void TweenCallback<in T>(T value);

    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// Only these eight members, starting at 0; DOTween's Ease has many more and begins with Unset,
    /// so the same ease has a different number in each.
    /// </summary>
    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        InOutSine,
        InQuart,
        OutCubic,
        OutBack,
        OutElastic
    }

    [Flags]
    public enum AxisConstraint
    {
        None = 0,
        X = 2,
        Y = 4,
        Z = 8
    }

    public enum UpdateType
    {
        Normal
    }

    public enum RotateMode
    {
        Fast
    }

    public enum ScrambleMode
    {
        None
    }

    // One formula per ease the game uses; t in 0..1, exactly 0 and 1 at the ends.
    internal static class EaseFormula
    {
        internal static double Eval(Ease ease, double t)
        {
            if (t <= 0)
            {
                return 0;
            }
            if (t >= 1)
            {
                return 1;
            }
            double u = 1 - t;
            switch (ease)
            {
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                    return 1 - u * u;
                case Ease.InOutSine:
                    return (1 - Math.Cos(Math.PI * t)) / 2;
                case Ease.InQuart:
                    return t * t * t * t;
                case Ease.OutCubic:
                    return 1 - u * u * u;
                case Ease.OutBack:
                    const double s = 1.70158;
                    return 1 - u * u * ((s + 1) * u - s);
                case Ease.OutElastic:
                    return Math.Pow(2, -10 * t) * Math.Sin((10 * t - 0.75) * (2 * Math.PI / 3)) + 1;
                default:
                    return t;
            }
        }
    }
}
