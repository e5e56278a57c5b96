// Stand-in for Unity's engine (UnityEngine.PlayerPrefs): key/value store kept in memory and written as JSON to Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.json";
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = ReadFile();
                }
                return values;
            }
        }

        // Read back from the file on next use (new persistentDataPath or Engine.Reset).
        internal static void Reload()
        {
            values = null;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? "";
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        // Writes {"key": {"int"|"float"|"string": value}, ...} to persistentDataPath/PlayerPrefs.json.
        public static void Save()
        {
            string path = Path.Combine(Application.persistentDataPath, FileName);
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
                {
                    w.WriteStartObject();
                    foreach (KeyValuePair<string, object> pair in Values)
                    {
                        w.WriteStartObject(pair.Key);
                        if (pair.Value is int)
                        {
                            w.WriteNumber("int", (int)pair.Value);
                        }
                        else if (pair.Value is float)
                        {
                            w.WriteString("float", ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            w.WriteString("string", (string)pair.Value);
                        }
                        w.WriteEndObject();
                    }
                    w.WriteEndObject();
                }
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, stream.ToArray());
            }
        }

        static Dictionary<string, object> ReadFile()
        {
            Dictionary<string, object> read = new Dictionary<string, object>();
            string path = Path.Combine(Application.persistentDataPath, FileName);
            if (!File.Exists(path))
            {
                return read;
            }
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
                {
                    foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                    {
                        JsonElement v;
                        if (p.Value.TryGetProperty("int", out v))
                        {
                            read[p.Name] = v.GetInt32();
                        }
                        else if (p.Value.TryGetProperty("float", out v))
                        {
                            read[p.Name] = float.Parse(v.GetString(), CultureInfo.InvariantCulture);
                        }
                        else if (p.Value.TryGetProperty("string", out v))
                        {
                            read[p.Name] = v.GetString();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogError("PlayerPrefs: can't read " + path + ": " + e.Message);
            }
            return read;
        }
    }

    public class PlayerPrefsException : Exception
    {
        public PlayerPrefsException(string error) : base(error)
        {
        }
    }
}
