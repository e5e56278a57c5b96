/*
 * A car catalogue kept as a ScriptableObject and loaded lazily from Resources on first access
 * through current. Loading also records the highest speed, power and mobility value found in any
 * car's upgrade levels. GetCarInfo and GetCountCar trigger that load. The three max properties
 * read _current directly, so they depend on one of those two having run first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "Assets/Resources/CarsListAsset", menuName = "GameConfigs/Base/CarsListAsset", order = 1)]
public class CarsList : ScriptableObject
{
    static CarsList _current;
    static CarsList current => _current ?? Init();

    public List<CarItem> All;

    float _maxSpeedValue;
    float _maxPowerValue;
    float _maxMobilityValue;

    static public CarItem GetCarInfo(int id)
    {
        // id is a plain index into All, so an out-of-range id throws.
        return current.All[id];
    }

    static CarsList Init()
    {
        // An empty path searches all of Resources and takes the first CarsList found. With no
        // asset, indexing the empty array throws.
        _current = Resources.LoadAll<CarsList>(string.Empty)[0];

        // Max of each car's highest level; e.g. top speeds of 120 and 150 give 150. An empty All
        // makes Max throw.
        _current._maxSpeedValue = _current.All.Select(x => x.speed.GetMaxValue()).Max();
        _current._maxPowerValue = _current.All.Select(x => x.power.GetMaxValue()).Max();
        _current._maxMobilityValue = _current.All.Select(x => x.mobility.GetMaxValue()).Max();

        return _current;
    }


    [System.Serializable]
    public class SkinCar
    {
        public string nameSkin;
        public SkinSetting skin;
        public int price;
        public bool isDiamondPrice;
    }

    /// <summary>
    /// Per-level upgrade data for one car stat. countLevels counts only the entries in values.
    /// </summary>
    [System.Serializable]
    public struct LevelsOfParametr
    {
        public float[] values;
        public int[] prices;
        public bool[] isDiamondPrice;

        public int countLevels => values.Length;

        public float GetMaxValue()
        {
            return values.Max();
        }
    }

    [System.Serializable]
    public struct CarItem
    {
        public string name;
        public int price;
        public bool isDiamondPrice;
        public GameObject PrefabGameCar;
        public GameObject PrefabPlatformCar;
        public SkinCar[] skins;
        public LevelsOfParametr speed;
        public LevelsOfParametr power;
        public LevelsOfParametr mobility;
    }

    public static float maxSpeedValue => _current._maxSpeedValue;
    public static float maxPowerValue => _current._maxPowerValue;
    public static float maxMobilityValue => _current._maxMobilityValue;

    public static int GetCountCar => current.All.Count;
}
