using UnityEngine;

public static class MyFPSCounter
{
    /// <summary>
    /// Frames per second from the smoothed frame time; 0 while no time passes (paused game).
    /// </summary>
    public static float GetNowFPS()
    {
        if (Time.smoothDeltaTime <= 0)
            return 0;
        return 1f / Time.smoothDeltaTime;
    }
}
