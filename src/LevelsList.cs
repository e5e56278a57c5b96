/*
 * Holds the level catalogue as a ScriptableObject loaded lazily from Resources. The first read of
 * current loads the first LevelsList asset found, sorts its entries by id_level and caches it.
 * Lookups then go by id or by position in that sorted list.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

[CreateAssetMenu(fileName = "Assets/Resources/LevelsListAsset", menuName = "GameConfigs/Base/LevelsListAsset", order = 1)]
public class LevelsList : ScriptableObject
{
    [System.Serializable]
    public struct LevelItem
    {
        public string name;
        public int id_level;
        [Multiline]
        public string description;
        public Sprite LevelImage;
        public int price;
        public bool isDiamondPrice;
        public int HitPointsForMoreMoney;
    }

    private static LevelsList _current;
    private static LevelsList current { get { return _current ?? Init(); } }
    public List<LevelItem> All;
    static LevelsList Init()
    {
        _current = Resources.LoadAll<LevelsList>(string.Empty)[0];
        // The sorted list replaces All on the loaded asset itself, so index lookups follow id
        // order.
        _current.All = _current.All.OrderBy(x => x.id_level).ToList();

        return _current;
    }

    public static int GetCountLevels { get { return current.All.Count; } }

    public static LevelItem GetLevelInfo(int id)
    {
        // Find on a list of structs returns a default LevelItem when no id matches, with a null
        // name and a price of 0, instead of throwing.
        return current.All.Find(x => x.id_level == id);
    }

    public static LevelItem GetLevelInfoIndex(int index)
    {
        // Throws for an index outside 0 to count − 1.
        return current.All[index];
    }
}
