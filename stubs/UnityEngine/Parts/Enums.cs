// Stand-in for Unity's engine enums (AnisotropicFiltering, CollisionDetectionMode, ForceMode, KeyCode, ParticleSystemStopBehavior, RigidbodyConstraints): Unity's values.
using System;

namespace UnityEngine
{
    /// <summary>
    /// KeyCode and RigidbodyConstraints list only a few of Unity's many members.
    /// </summary>
    public enum AnisotropicFiltering
    {
        Disable = 0,
        Enable = 1,
        ForceEnable = 2
    }

    public enum CollisionDetectionMode
    {
        Discrete = 0,
        Continuous = 1,
        ContinuousDynamic = 2
    }

    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    public enum KeyCode
    {
        None = 0,
        Tab = 9
    }

    public enum ParticleSystemStopBehavior
    {
        StopEmittingAndClear = 0,
        StopEmitting = 1
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeRotationY = 32,
        FreezeRotationZ = 64
    }
}
