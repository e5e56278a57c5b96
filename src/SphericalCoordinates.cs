using System;

/// <summary>
/// Settings slot of FollowTransformPositionSphericallyScript; it holds no data.
/// </summary>
[Serializable]
public class SphericalCoordinates
{
}
