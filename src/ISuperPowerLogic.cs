using System;

/// <summary>
/// A super power (nitro, rocket, fly, jet pack) that runs for a limited time while its button is
/// held.
/// </summary>
public interface ISuperPowerLogic
{
    event Action<bool> SuperPowerActivatedEvent;

    void Init(float FullTimeSuperPower);
    void ActivateSuperPower(bool value);
    bool IsActivated { get; }
}
