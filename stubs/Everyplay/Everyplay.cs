// Stand-in for the Everyplay SDK (global Everyplay class): tracks recording state; metadata and playback log a line.

public static class Everyplay
{
    static bool recording;
    static bool paused;

    public static bool IsSupported()
    {
        // Always true here, unlike the real SDK, which answers per device.
        return true;
    }

    public static bool IsRecording()
    {
        return recording;
    }

    public static bool IsPaused()
    {
        return paused;
    }

    public static void StartRecording()
    {
        recording = true;
        paused = false;
    }

    public static void StopRecording()
    {
        recording = false;
        paused = false;
    }

    public static void PauseRecording()
    {
        if (recording)
        {
            paused = true;
        }
    }

    public static void ResumeRecording()
    {
        paused = false;
    }

    /// <summary>
    /// Empty here; nothing is captured.
    /// </summary>
    public static void TakeThumbnail()
    {
    }

    public static void SetLowMemoryDevice(bool state)
    {
    }

    public static void SetMotionFactor(int factor)
    {
    }

    public static void SetMetadata(string key, object val)
    {
        UnityEngine.Debug.Log("Everyplay: SetMetadata " + key + "=" + val);
    }

    public static void PlayLastRecording()
    {
        UnityEngine.Debug.Log("Everyplay: PlayLastRecording");
    }

    public static void ShowWithPath(string path)
    {
        UnityEngine.Debug.Log("Everyplay: ShowWithPath " + path);
    }
}
