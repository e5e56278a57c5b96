/// <summary>
/// The HUD button of a super power, showing how much of it is left.
/// </summary>
public interface ISuperPowerButton
{
    void SetAmmountSuperPower(float value);
}
