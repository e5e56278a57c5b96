/*
 * Holds the store item list as a ScriptableObject asset and exposes it through static lookups. The
 * first access to current loads StoreItems assets from Resources and caches the first. Count,
 * index, key and index-of-key lookups and AllKeys then all read that asset's All list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "Assets/Resources/StoreItemsAsset", menuName = "GameConfigs/Base/StoreItemsAsset", order = 1)]
public class StoreItems : ScriptableObject
{
    [System.Serializable]
    public class StoreItem
    {
        public string key;
        public Sprite ico;
        public MyProductType productType;
        public int countGoods;
        public TypeGoods typeGoods;
    }




    static StoreItems _current;
    static StoreItems current { get { return _current ?? Init(); } }
    static StoreItems Init()
    {
        // With no StoreItems asset under Resources, indexing the empty array throws. With several,
        // only the first returned is used.
        _current = Resources.LoadAll<StoreItems>(string.Empty)[0];
        return _current;
    }

    public List<StoreItem> All;

    public static int GetCountItems
    {
        get { return current.All.Count; }
    }

    public static StoreItem Get(int id)
    {
        // An out-of-range index throws; Store.Init stays within GetCountItems.
        return current.All[id];
    }

    public static StoreItem Get(string key)
    {
        // Returns null for an unknown key, which BuyComplite treats as failure; GetId returns -1
        // in that case.
        return current.All.Find(x => x.key == key);
    }

    public static int GetId(string key)
    {
        return current.All.FindIndex(x => x.key == key);
    }

    public static List<string> AllKeys { get { return current.All.Select(x => x.key).ToList(); } }
}
