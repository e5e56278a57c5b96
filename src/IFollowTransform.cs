using UnityEngine;

/// <summary>
/// A script that follows a target transform.
/// </summary>
public interface IFollowTransform
{
    Transform SetTarget { set; }
}
