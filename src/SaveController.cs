/*
 * A static key-value save layer over SPlayerPrefs. Typed Get methods fall back to the given
 * default when the key is missing or its stored string won't parse. SetBool, SetFloat, SetInt and
 * SetString store the value as text and then call Save. SavePrefData and LoadPrefData round-trip
 * whole objects through BinaryFormatter and Base64 text.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;



public class SaveController
{

    public static bool IsFirstPlay
    {
        // Reading this has a side effect: the first read stores FirstPlay and returns true, and
        // every later read returns false, even in the same session.
        get
        {
            if (!SPlayerPrefs.HasKey("FirstPlay"))
            {
                SPlayerPrefs.SetBool("FirstPlay", true);
                return true;
            }
            return false;
        }
    }

    public static bool IsShowedTutorial
    {
         get {
            // A missing key means the tutorial was not shown; otherwise the stored text is parsed,
            // giving false for anything that won't parse.
            if(!SPlayerPrefs.HasKey("ShowedTutorial")){return false;}
            else return GetBool("ShowedTutorial", false) ;}
         set {SPlayerPrefs.SetBool("ShowedTutorial", value);}
    }

    public static int IDLastShowedCamera {
         get {return SPlayerPrefs.GetInt("IDLastShowedCamera" , 0);}
         set {SPlayerPrefs.SetInt("IDLastShowedCamera" , value);}
    }

    public static float GetDefaultSound
    {
        get { return SPlayerPrefs.GetFloat("DefaultSound", 0.5f); }
    }

    public static float SetSound
    {
        set { SPlayerPrefs.SetFloat("Sound", value); }
    }

    public static bool HasSaveGame(string prefKey)
    {
        return SPlayerPrefs.HasKey (prefKey);
    }

    public static bool SavePrefData<T>(string prefKey, T serializableObject)
    {
        // The object is serialized to bytes, and the bytes are Base64-encoded because the
        // preference store takes strings.
        using (MemoryStream filteredDataStream = new MemoryStream())
        {
            bool success = false;

            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.Serialize(filteredDataStream, serializableObject);

            string filteredData = System.Convert.ToBase64String(filteredDataStream.ToArray());
           // Only a PlayerPrefsException from the store yields false; serialization errors above
           // are not caught and reach the caller.
           try
            {
                SPlayerPrefs.SetString (prefKey, filteredData);
                success = true;
            }
             catch (PlayerPrefsException)
            {
                success = false;
            }

            return success;
        }
    }

    public static T LoadPrefData<T>(string prefKey)
    {
        // A missing key returns default(T), which is null for reference types; stored text is
        // decoded and cast to T, so a mismatched type throws InvalidCastException.
        if (SPlayerPrefs.HasKey (prefKey))
        {
            string filteredData = SPlayerPrefs.GetString (prefKey);

            using (MemoryStream filteredDataInputStream = new MemoryStream(System.Convert.FromBase64String(filteredData)))
            {
                BinaryFormatter binaryFormatterInput = new BinaryFormatter();

                return (T)binaryFormatterInput.Deserialize(filteredDataInputStream);
            }
        }
        else
        {
            return default(T);
        }
    }

    public static void DeleteSaveGame()
    {
        // Removes only the Data key; other settings stay.
        SPlayerPrefs.DeleteKey("Data");
    }

    public static void SetBool(string key, bool value)
    {
        // Bools, floats and ints are all written as strings, so the matching Get methods read them
        // back with GetString and then Parse.
        SPlayerPrefs.SetString(key, value.ToString());
        SPlayerPrefs.Save();
    }

    public static bool GetBool(string key, bool defaultValue)
    {
        if (!SPlayerPrefs.HasKey(key))
        {
            return defaultValue;
        }

        // Any exception from reading or from bool.Parse, such as text other than true or false in
        // any letter case, yields the default.
        try
        {
			string value = SPlayerPrefs.GetString (key);
			return bool.Parse (value);
		}
		catch
		{
			return defaultValue;
		}
	}

	public static void SetFloat(string key, float value)
	{
        SPlayerPrefs.SetString(key, value.ToString());
        SPlayerPrefs.Save();
	}

	public static float GetFloat(string key, float defaultValue)
	{
		if(!SPlayerPrefs.HasKey(key))
		{
			return defaultValue;
		}

		try
		{
			string value = SPlayerPrefs.GetString(key);
			return float.Parse (value);
		}
		catch 
		{
			return defaultValue;
		}
	}

	public static void SetInt(string key, int value = 0)
	{
		SPlayerPrefs.SetString(key, value.ToString());
		SPlayerPrefs.Save();
	}

	public static int GetInt(string key, int defaultValue)
	{
		if(!SPlayerPrefs.HasKey(key))
		{
			return defaultValue;
		}
		
		try
		{
			string value = SPlayerPrefs.GetString(key);
			return int.Parse (value);
		}
		
		catch 
		{
			return defaultValue;
		}
	}

    public static string GetString(string key, string defaultValue)
    {
        if (!SPlayerPrefs.HasKey(key))
        {
            return defaultValue;
        }

        try
        {
            return SPlayerPrefs.GetString(key);
        }

        catch
        {
            return defaultValue;
        }
    }

    public static void SetString(string key, string value)
    {
        SPlayerPrefs.SetString(key, value);
        SPlayerPrefs.Save();
    }

    public static void DeleteKey(string key)
    {
        SPlayerPrefs.DeleteKey(key);
    }

    public static bool HasKey(string key)
    {
        return SPlayerPrefs.HasKey(key);
    }

    public static void DeleteAll()
    {
        SPlayerPrefs.DeleteAll();
    }
}
