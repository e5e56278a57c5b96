/// <summary>
/// The records a flight can beat, each with its own badge in the flight window.
/// </summary>
public enum RecordInfo
{
    Damage,
    Height,
    Distance,
    FlyTime
}
