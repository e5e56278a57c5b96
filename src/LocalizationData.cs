/*
 * Asset holding one list of strings per language, aligned by index so the same position is the
 * same entry in every language.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalizationData : ScriptableObject
{
    public List<LocalizationLanguage> data = new List<LocalizationLanguage>();

    public int LanguegesCount {
        get { return data.Count; }
    }

    public int KeysCount {
        get { return data[0].values.Count; }
    }

    [System.Serializable]
    public class LocalizationLanguage
    {
        public Languages lang;
        public List<string> values = new List<string>();
    }
}
