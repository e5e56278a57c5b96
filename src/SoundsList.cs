using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The sound catalogue: every clip Sounder plays, by name.
/// </summary>
[CreateAssetMenu(fileName = "Assets/Resources/SoundsList", menuName = "GameConfigs/Base/SoundsList", order = 1)]
public class SoundsList : ScriptableObject
{
    static SoundsList _current;

    /// <summary>
    /// Given for a name the catalogue lacks: no clip, so nothing is heard.
    /// </summary>
    static readonly Sound silent = new Sound();

    public List<Sound> All;

    /// <summary>
    /// Loads Resources/SoundsList once. Without it every sound is silent.
    /// </summary>
    public static void Init()
    {
        if (_current == null)
            _current = Resources.Load<SoundsList>("SoundsList");
    }

    public static Sound Get(string name)
    {
        Init();
        if (_current == null || string.IsNullOrEmpty(name))
            return silent;

        for (int i = 0; i < _current.All.Count; i++)
        {
            if (_current.All[i].name == name)
                return _current.All[i];
        }
        return silent;
    }

    [Serializable]
    public class Sound
    {
        public string name;
        public AudioClip audio;
        public bool isLoop;
    }
}
