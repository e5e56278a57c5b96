/*
 * Root of a game scene: Awake initializes player and ad data, sets current, then initializes the
 * UI before the game controller, which receives a car built from the active car's upgrade levels.
 * SetPause stops and restores the time scale and raises PauseEvent for tweens that run on unscaled
 * time, and GetNowLevelData resolves and caches the level from the scene name. Losing focus or
 * quitting saves progress, except during the first play.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using Dordevel;

public class MainGameController : MonoBehaviour
{
    public static MainGameController current;

    public GameController gameController;
    public GameUIController gameUIController;

    /// <summary>
    /// Static, so handlers stay subscribed across scenes unless they remove themselves, as the
    /// fly-zoom handler does when its sequence is killed.
    /// </summary>
    public static Action<bool> PauseEvent;
    PlayerData.LevelData nowLevel;
    /// <summary>
    /// Time scale saved when pausing and restored on resume.
    /// </summary>
    float currentTimeScale = 1f;

    void Awake()
    {
        PlayerData.Init();
        AdData.Init();
        PlayerData.Init();
        
        current = this;
        gameUIController.Init();
        gameController.Init(GetSelectedCar());
    }

    CarController GetSelectedCar()
    {
        CarsList.CarItem info = CarsList.GetCarInfo(PlayerData.IdActiveCar);
        PlayerData.CarData car = PlayerData.GetBoughtCar(PlayerData.IdActiveCar);
        CarController result = Instantiate(info.PrefabGameCar).GetComponent<CarController>();
        // Stat values are picked by the car's current upgrade level; speed also passes its
        // maximum.
        result.Init(info.speed.values[car.nowSpeedLevel], info.speed.GetMaxValue(), info.power.values[car.nowPowerLevel], info.mobility.values[car.nowMobilityLevel]);
        return (result);
    }


    private void OnApplicationFocus(bool focus)
    {
        if(!focus)
        {
            NotificationsMethod.SendNotificationManikinReady();
            // During the first play progress is not saved; car 0 goes through sell and buy
            // instead.
            if (PlayerData.IsFirstPlay)
            {
                OnFirstPlayGoOut();
            }
            else
            {
                PlayerData.Save();
            }
        }
        else
        {
            NotificationsMethod.CancelNotifications();
            TimerBase.LoadFromPlayerSaveData();
        }
    }

    private void OnApplicationQuit()
    {
        // Quitting reuses the lose-focus path, so it saves the same way.
        Analitics.SessionEnd(PlayerData.GetNowSession());
        OnApplicationFocus(false);
    }

    public void SetPause(bool value)
    {
        if (Everyplay.IsSupported())
        {
            if (Everyplay.IsPaused() && !value)
            {
                Everyplay.ResumeRecording();
            }
            else if (Everyplay.IsRecording() && value)
            {
                Everyplay.PauseRecording();
            }
        }
        if (!value)
        {
            Time.timeScale = currentTimeScale;
        }
        else
        {
            // With timeScale 1, pausing stores 1 and sets 0, and resuming sets 1 again.
            currentTimeScale = Time.timeScale;
            Time.timeScale = 0f;
        }

        if (PauseEvent != null)
        {
            PauseEvent(value);
        }
    }

    public void OnEndFirstPlay()
    {
        OnFirstPlayGoOut();
        PlayerData.IsFirstPlay = false;
        Dordevel.DordevelAds.SendEvent("tutorial_finished");
    }

    public void OnFirstPlayGoOut()
    {
        PlayerData.SellCar(0);
        PlayerData.BuyCar(0);
        PlayerData.IdActiveCar = 0;
    }

    public void AddBonus(TypeGoods typeGoods, int count)
    {
        gameController.AddBonus(typeGoods, count);
        gameUIController.bonusWindow.AddBonus(typeGoods, count, -150, 0, 1f);
    }

    public PlayerData.LevelData GetNowLevelData()
    {
        if (nowLevel == null)
        {
            // The index comes from the scene name with "Game" removed: Game-1 becomes "-1", which
            // parses to -1, the first-play level.
            int index =int.Parse(SceneManager.GetActiveScene().name.Replace("Game", string.Empty));
            if (index >= 0)
            {
                nowLevel = PlayerData.GetBoughtLevel(index);
            }
            else if (index == -1)
            {
                // Infinite height, fly time and distance records make every strict comparison
                // against them false, so no new record of those kinds is shown or stored on this
                // level.
                nowLevel = new PlayerData.LevelData(-1);
                nowLevel.AltitudeRecord = float.PositiveInfinity;
                nowLevel.FlyRecord = float.PositiveInfinity;
                nowLevel.RangeRecord = float.PositiveInfinity;
                nowLevel.ScoreRecord = int.MaxValue;
            }
            else
            {
                nowLevel = PlayerData.GetBoughtLevel(index);
            }
        }
        return (nowLevel);
    }
}
