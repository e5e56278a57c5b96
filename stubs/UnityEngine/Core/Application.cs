// Stand-in for Unity's engine (UnityEngine.Application): data folder, system language and the few app calls the game makes.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string dataPath;

        // A folder under the user's local application data unless a test sets another one.
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), bundleIdentifier);
                }
                try
                {
                    Directory.CreateDirectory(dataPath);
                }
                catch (Exception)
                {
                }
                return dataPath;
            }
            // Unity's persistentDataPath has no setter; setting another folder here also calls
            // PlayerPrefs.Reload.
            set
            {
                if (dataPath != value)
                {
                    dataPath = value;
                    PlayerPrefs.Reload();
                }
            }
        }

        public static string bundleIdentifier
        {
            // A fixed identifier here, also used as the data folder name.
            get { return "com.comp.NONAME"; }
        }

        public static RuntimePlatform platform
        {
            // Always Android here, whatever machine runs it; Unity reports the actual player
            // platform.
            get { return RuntimePlatform.Android; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        // Follows the machine's UI culture; English when it names no language of the enum.
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo c = CultureInfo.CurrentUICulture;
                string code = c.TwoLetterISOLanguageName;
                if (code == "zh")
                {
                    string n = c.Name;
                    bool traditional = n.Contains("Hant") || n.EndsWith("TW") || n.EndsWith("HK") || n.EndsWith("MO");
                    return traditional ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                }
                string english;
                try
                {
                    english = CultureInfo.GetCultureInfo(code).EnglishName;
                }
                catch (CultureNotFoundException)
                {
                    return SystemLanguage.English;
                }
                SystemLanguage lang;
                string word = english.Split(' ', '(')[0];
                if (word.Length > 0 && Enum.TryParse(word, false, out lang) && lang != SystemLanguage.Unknown)
                {
                    return lang;
                }
                return SystemLanguage.English;
            }
        }

        public static void OpenURL(string url)
        {
            // Only logs; no browser or app opens.
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void CaptureScreenshot(string filename, int superSize)
        {
            Debug.Log("Application.CaptureScreenshot: " + filename + " (no screen here, nothing written)");
        }

        // Sends OnApplicationQuit and saves PlayerPrefs; the host decides when to stop stepping.
        public static void Quit()
        {
            Engine.Quit();
        }
    }

    public enum RuntimePlatform
    {
        Android,
        IPhonePlayer,
        LinuxPlayer,
        WindowsPlayer,
        OSXPlayer,
        WindowsEditor
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }
}
