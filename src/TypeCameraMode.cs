/// <summary>
/// Camera behaviour during a race: following the car, or following the thrown manikin.
/// </summary>
public enum TypeCameraMode
{
    Drive,
    Fly
}
