using UnityEngine;

/// <summary>
/// Pass-through to PlayerPrefs that stores every value as its string, so a value written with one
/// type can be read back as a string and parsed (SaveController's Get* methods do this).
/// </summary>
public static class SPlayerPrefs
{
    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetString(key, value.ToString());
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetString(key, value.ToString());
    }

    /// <summary>
    /// The default also covers a stored value that is not a number.
    /// </summary>
    public static int GetInt(string key, int defaultValue)
    {
        int result;
        if (PlayerPrefs.HasKey(key) && int.TryParse(PlayerPrefs.GetString(key), out result))
            return result;
        return defaultValue;
    }

    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetString(key, value.ToString());
    }

    public static float GetFloat(string key, float defaultValue)
    {
        float result;
        if (PlayerPrefs.HasKey(key) && float.TryParse(PlayerPrefs.GetString(key), out result))
            return result;
        return defaultValue;
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static string GetString(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }

    public static void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Writes the preferences to disk.
    /// </summary>
    public static void Save()
    {
        PlayerPrefs.Save();
    }
}
