using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's progress: balances, owned cars and levels, settings, counters and timers. It is
/// loaded once per process and written under the PlayerPrefs key "Data" by Save only; nothing is
/// saved on its own, so progress since the last Save is lost on a crash.
/// </summary>
public static class PlayerData
{
    const string SaveKey = "Data";

    /// <summary>
    /// Seconds to restock one spent manikin.
    /// </summary>
    const float ManikinInterval = 300;

    static SaveData data;
    static bool isFirstPlay;

    /// <summary>
    /// Loads on first access, so scenes that read PlayerData before any Init still find it loaded.
    /// </summary>
    static SaveData Data
    {
        get
        {
            Init();
            return data;
        }
    }

    public static event Action<int, TypeGoods> AddMoneyEvent;
    public static event Action<int, TypeGoods> RemoveMoneyEvent;
    public static event Action<float> SoundVolumeChangedEvent;

    /// <summary>
    /// Loads the save, or the defaults when there is none, and creates the TimerBase that counts
    /// the timers down. Later calls do nothing.
    /// </summary>
    public static void Init()
    {
        if (data != null)
            return;

        SaveData loaded = null;
        try
        {
            loaded = SaveController.LoadPrefData<SaveData>(SaveKey);
        }
        catch (Exception e)
        {
            // An unreadable save starts a new game instead of stopping the launch.
            Debug.LogException(e);
        }
        data = loaded ?? new SaveData();

        // SaveController.IsFirstPlay answers true only on its first read ever, so it is read once.
        isFirstPlay = SaveController.IsFirstPlay;

        new GameObject("TimerBase").AddComponent<TimerBase>();
    }

    /// <summary>
    /// Writes all progress and flushes it to disk. The time is stamped so that timers are charged
    /// the time the game was closed.
    /// </summary>
    public static void Save()
    {
        Data.lastSaveTime = DateTime.Now;
        if (!SaveController.SavePrefData(SaveKey, data))
            Debug.LogError("PlayerData: the save could not be written");
        SPlayerPrefs.Save();
    }

    #region Flags

    /// <summary>
    /// True during the first (tutorial) run of the first launch; not saved.
    /// </summary>
    public static bool IsFirstPlay
    {
        get
        {
            Init();
            return isFirstPlay;
        }
        set
        {
            Init();
            isFirstPlay = value;
        }
    }

    public static bool IntroCome
    {
        get { return Data.introCome; }
        set { Data.introCome = value; }
    }

    /// <summary>
    /// The start screen was shown in this process.
    /// </summary>
    public static bool WasStart { get; set; }

    /// <summary>
    /// The menu opens the store on the next visit.
    /// </summary>
    public static bool WillOpenShop { get; set; }

    /// <summary>
    /// The +5 manikins video was rewarded in this process.
    /// </summary>
    public static bool noManikinAdsShowed { get; set; }

    public static bool NoAds
    {
        get { return Data.noAds; }
    }

    public static void ActivateNoAds()
    {
        Data.noAds = true;
    }

    public static bool RateUs
    {
        get { return Data.rateUs; }
        set { Data.rateUs = value; }
    }

    /// <summary>
    /// The rate-us prompt shows once the passed races reach this count.
    /// </summary>
    public static int NextRateUsRacing
    {
        get { return Data.nextRateUsRacing; }
        set { Data.nextRateUsRacing = value; }
    }

    public static float musicVolume
    {
        get { return Data.musicVolume; }
        set { Data.musicVolume = value; }
    }

    /// <summary>
    /// A change is announced through SoundVolumeChangedEvent.
    /// </summary>
    public static float soundVolume
    {
        get { return Data.soundVolume; }
        set
        {
            if (Data.soundVolume == value)
                return;

            Data.soundVolume = value;
            if (SoundVolumeChangedEvent != null)
                SoundVolumeChangedEvent(value);
        }
    }

    #endregion

    #region Money

    public static int GetNowMoney()
    {
        return Data.balances[(int)TypeGoods.Money];
    }

    public static int GetNowDiamond()
    {
        return Data.balances[(int)TypeGoods.Diamond];
    }

    public static int GetNowManikin()
    {
        return Data.balances[(int)TypeGoods.Manikin];
    }

    public static bool IsEnoughtMoneyForRemove(int count, TypeGoods type)
    {
        return Data.balances[(int)type] >= count;
    }

    /// <summary>
    /// The event comes after the change, so its handlers read the new balance. Manikins are not
    /// capped here; reaching the cap stops the restock timer.
    /// </summary>
    public static void AddMoney(int count, TypeGoods type)
    {
        Data.balances[(int)type] += count;

        if (type == TypeGoods.Manikin && GetNowManikin() >= MagicNumbers.MaxManikinAds)
            TimerBase.RemoveTimer(MagicNumbers.TimerFewManikin);

        if (AddMoneyEvent != null)
            AddMoneyEvent(count, type);
    }

    /// <summary>
    /// Refuses, changing nothing, when the balance is short. Spent manikins are restocked one per
    /// interval.
    /// </summary>
    public static bool RemoveMoney(int count, TypeGoods type)
    {
        if (!IsEnoughtMoneyForRemove(count, type))
            return false;

        Data.balances[(int)type] -= count;

        if (type == TypeGoods.Manikin && count > 0 && GetNowManikin() < MagicNumbers.MaxManikinAds)
            AddManikinTimer(count);

        if (RemoveMoneyEvent != null)
            RemoveMoneyEvent(count, type);
        return true;
    }

    /// <summary>
    /// Adds one interval per spent manikin to the restock timer. A finished timer has no interval
    /// running (adding time to it would credit a manikin at once), so it is replaced, keeping the
    /// manikins it has not credited yet.
    /// </summary>
    static void AddManikinTimer(int count)
    {
        Timer timer = new Timer(count * ManikinInterval, ManikinInterval);

        Timer old = TimerBase.GetTimer(MagicNumbers.TimerFewManikin);
        if (old != null && old.IsComplite)
        {
            timer.QueueComplite.AddRange(old.QueueComplite);
            TimerBase.RemoveTimer(MagicNumbers.TimerFewManikin);
        }

        TimerBase.AddTimer(MagicNumbers.TimerFewManikin, timer);
    }

    #endregion

    #region Cars

    /// <summary>
    /// Always an owned car.
    /// </summary>
    public static int IdActiveCar
    {
        get { return Data.idActiveCar; }
        set { Data.idActiveCar = value; }
    }

    /// <summary>
    /// The stored record, changed in place by its users, or null when the car is not owned.
    /// </summary>
    public static CarData GetBoughtCar(int idCar)
    {
        CarData car;
        Data.cars.TryGetValue(idCar, out car);
        return car;
    }

    /// <summary>
    /// The active skin of an owned car; 0 for a car not owned.
    /// </summary>
    public static int GetIdSkinOfBoughtCar(int idCar)
    {
        CarData car = GetBoughtCar(idCar);
        return car == null ? 0 : car.idActiveSkin;
    }

    /// <summary>
    /// idSkin when that skin is owned, otherwise the car's active skin.
    /// </summary>
    public static int GetIdBoughtSkinOfBoughtCar(int idCar, int idSkin)
    {
        CarData car = GetBoughtCar(idCar);
        if (car != null && car.BoughtSkins.Contains(idSkin))
            return idSkin;
        return GetIdSkinOfBoughtCar(idCar);
    }

    /// <summary>
    /// Adds the car with no upgrades and skin 0. The caller has charged for it.
    /// </summary>
    public static void BuyCar(int idCar)
    {
        Data.cars[idCar] = new CarData();
    }

    public static void SellCar(int idCar)
    {
        Data.cars.Remove(idCar);
    }

    #endregion

    #region Levels

    /// <summary>
    /// The stored record of the level with that id_level, or null when it is not owned.
    /// </summary>
    public static LevelData GetBoughtLevel(int idLevel)
    {
        LevelData level;
        Data.levels.TryGetValue(idLevel, out level);
        return level;
    }

    /// <summary>
    /// Adds the level with no records. The caller has charged for it.
    /// </summary>
    public static void BuyLevel(int idLevel)
    {
        if (!Data.levels.ContainsKey(idLevel))
            Data.levels.Add(idLevel, new LevelData(idLevel));
    }

    #endregion

    #region Counters

    public static int GetCountPassRaces
    {
        get { return Data.countPassRaces; }
    }

    public static void AddPassRaces()
    {
        Data.countPassRaces++;
    }

    public static void NewSession()
    {
        Data.session++;
    }

    public static int GetNowSession()
    {
        return Data.session;
    }

    #endregion

    #region Timers

    /// <summary>
    /// TimerBase's timers by key; saved with the rest.
    /// </summary>
    public static Dictionary<string, Timer> GetTimersDictionary
    {
        get { return Data.timers; }
    }

    /// <summary>
    /// The last Save, or the first load when there was none.
    /// </summary>
    public static DateTime GetLastSaveTime
    {
        get { return Data.lastSaveTime; }
    }

    #endregion

    [Serializable]
    public class CarData
    {
        /// <summary>
        /// Upgrade levels: 0-based indexes into the car's values in CarsList.
        /// </summary>
        public int nowSpeedLevel;
        public int nowPowerLevel;
        public int nowMobilityLevel;

        public int idActiveSkin;
        public List<int> BoughtSkins = new List<int> { 0 };
    }

    [Serializable]
    public class LevelData
    {
        public int id;
        public int ScoreRecord;
        public float FlyRecord;
        public float AltitudeRecord;
        public float RangeRecord;
        public float TotalScoreRecord;

        public LevelData(int id)
        {
            this.id = id;
        }
    }

    /// <summary>
    /// Everything that is saved; the field values here are a new player's.
    /// </summary>
    [Serializable]
    class SaveData
    {
        /// <summary>
        /// Indexed by TypeGoods: coins, diamonds, manikins.
        /// </summary>
        public int[] balances = { 0, 0, MagicNumbers.MaxManikinAds };
        public int idActiveCar = 0;
        public Dictionary<int, CarData> cars = new Dictionary<int, CarData> { { 0, new CarData() } };
        public Dictionary<int, LevelData> levels = new Dictionary<int, LevelData> { { 0, new LevelData(0) } };
        public bool noAds;
        public bool rateUs;
        public int nextRateUsRacing = 5;
        public int countPassRaces;
        public int session;
        public bool introCome;
        public float soundVolume = 1;
        public float musicVolume = 0.1f;
        public Dictionary<string, Timer> timers = new Dictionary<string, Timer>();
        public DateTime lastSaveTime = DateTime.Now;
    }
}
