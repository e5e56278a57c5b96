using System;

/// <summary>
/// A sound slot set in the Inspector: the name of an entry of SoundsList.
/// </summary>
[Serializable]
public class SoundName
{
    public string name;

    /// <summary>
    /// A missing slot gives a null name, which SoundsList.Get answers with a silent entry.
    /// </summary>
    public static implicit operator string(SoundName value)
    {
        return value == null ? null : value.name;
    }
}
