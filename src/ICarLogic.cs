/// <summary>
/// Drives a car's wheels. CarController feeds it the upgrade values and the input of each step.
/// </summary>
public interface ICarLogic
{
    void Init();
    void SetMaxMobility(float mobility);
    void SetMaxTorque(float torque);
    void SetGas(float gas);
    void SetSteerAngle(float angle);
    void SetNitro();
}
