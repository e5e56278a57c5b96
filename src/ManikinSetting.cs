/*
 * Holds mannequin body-part settings in one asset, loaded lazily from Resources on first use and
 * then cached. Parts are looked up by index or by name. GetMass scales the overall Mass by a
 * part's 0..1 fraction, so Mass 80 with a part fraction of 0.1 gives 8. PartBody is a struct, so a
 * name lookup with no match returns default values, and its mass is 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "Assets/Resources/ManikinSettingsAsset", menuName = "GameConfigs/Base/ManikinSettingsAsset", order = 1)]
public class ManikinSetting : ScriptableObject
{
    private static ManikinSetting _current;
    private static ManikinSetting current
    {
        get
        {
            return _current ?? Init();
        }
    }
    private static ManikinSetting Init()
    {
        // An empty path searches all Resources, and the first ManikinSetting found becomes the
        // cached instance.
        _current = Resources.LoadAll<ManikinSetting>(string.Empty)[0];
        return _current;
    }

    public float Mass;
    public List<PartBody> All;

    public static PartBody Get(int id)
    {
        return current.All[id];
    }
    public static PartBody Get(string part)
    {
        return current.All.Find(x=>x.part == part);
    }
    public static float GetMass(string part)
    {
        var _part = current.All.Find(x => x.part == part);
        return current.Mass * _part.mass;
    }

    public static List<string> AllParts
    {
        get
        {
            // Builds a new list on every read.
            return current.All.Select(x => x.part).ToList();
        }
    }

    [Serializable]
    public struct HitSettings
    {
        public float cost;
        public float minForceHit;
        public float maxForceHit;
    }
    [Serializable]
    public struct PartBody
    {
        public string part;
        [Range(0, 1)]
        public float mass;
        public MyVector3 centerOfMass;
        public HitSettings hit;
    }
}
