/*
 * Static lookup of localized strings from a LocalizationData asset loaded by Init, which must run
 * before any translation. Row 0 of the asset serves as the key list: a key's index there selects
 * the string at the same index in the chosen language row. Init resolves the language, using the
 * system language for MULTI, and stores its row index.
 */
using UnityEngine;

public class Translator : MonoBehaviour {

    public static LocalizationData Data;
    public static Languages Langeage = Languages.En;
    public static bool Loaded = false;

    static int _lang_key;

    public static void Init(Languages lang)
    {
        Data = Resources.Load<LocalizationData>("LocalizationData");
        Langeage = lang;
        if (Langeage == Languages.MULTI)
        {
            Langeage = unityLang2myLang(Application.systemLanguage);
        }
       
        bool isFind = false;
        for (int i = 0; i < Data.LanguegesCount; i++)
        {
            if (Data.data[i].lang == Langeage)
            {
                _lang_key = i;
                isFind = true;
                break;
            }
        }  
        if (!isFind)
        {
            // With no matching row, the row at index 1 is used.
            _lang_key = 1;
        }

        Loaded = true;
    }

    public static string Translate(string key)
    {
        for (int i = 0; i < Data.KeysCount; i++)
        {
            if (Data.data[0].values[i] == key)
            {
                // Escaped \n sequences stored as two characters become real newlines; unknown keys
                // are returned unchanged.
                return Data.data[_lang_key].values[i].Replace("\\n", "\n");
            }
        }
        return key;
    }

    public static string TranslateWithValue(string key, params object[] values)
    {
        for (int i = 0; i < Data.KeysCount; i++)
        {
            if (Data.data[0].values[i] == key)
            {
                string result = Data.data[_lang_key].values[i];
                if (values.Length > 0)
                {
                   for(int k = 0; k < values.Length;k++)
                   {
                       // Placeholders are a backslash plus an argument index, so Score: \0 with 42
                       // becomes Score: 42; no newline replacement is done here.
                       result = result.Replace("\\" + k, values[k].ToString());
                   }
                   return result;
                }
                else
                {
                    // A key that is found but given no values throws instead of returning the raw
                    // string.
                    throw new UnityException("Отсутсвуют параметры");
                }
               
            }
        }
        return key;
    }

    static Languages unityLang2myLang(SystemLanguage sl)
    {
        // All Chinese variants map to Cn, and any unlisted language falls back to En.
        switch (sl)
        {
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
                return Languages.Cn;

            case SystemLanguage.German:
                return Languages.Ge;

            case SystemLanguage.French:
                return Languages.Fr;
                
            case SystemLanguage.Italian:
                return Languages.It;

            case SystemLanguage.Japanese:
                return Languages.Jp;

            case SystemLanguage.Korean:
                return Languages.Ko;

            case SystemLanguage.Russian:
                return Languages.Ru;

            case SystemLanguage.Spanish:
                return Languages.Sp;

            case SystemLanguage.English:
            default:
                return Languages.En;
        }
    }
}
