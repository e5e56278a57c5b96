/*
 * Sends named game events with their properties to Amplitude through its shared instance. Init
 * sets the key once. Every other method builds a property dictionary from its arguments and logs
 * one event, sometimes adding the player's current coins and diamonds or the frame rate.
 * StartLevel and EndLevel also log a separate FPS event for the active scene.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public static class Analitics{

    static string AMPLITUDE_KEY = "YOUR_AMPLITUDE_API_KEY";

    /// <summary>
    /// The SDK's logging flag doubles as the already-initialized marker. It is set before init is
    /// called, so a second call returns early.
    /// </summary>
    public static void Init()
    {
        Amplitude amp = Amplitude.Instance;
        if (amp.logging)
        {
            return;
        }
        amp.logging = true;
        amp.init(AMPLITUDE_KEY);
        Debug.Log("Amplitude Initialized");
    }

    /// <summary>
    /// Coins and Diamonds are the player's balances when the level starts, read from PlayerData,
    /// not amounts earned.
    /// </summary>
    public static void StartLevel(int level, int car)
    {
        Amplitude amp = Amplitude.Instance;
        amp.logEvent("Start Level", new Dictionary<string, object>(){
            { "Level", level },
            { "Car", car},
            { "Coins", PlayerData.GetNowMoney()},
            { "Diamonds", PlayerData.GetNowDiamond()}
        });
        SendFPS();
    }

    /// <summary>
    /// Here coins and diamonds are the amounts the caller passes for the finished level, sent under
    /// the Get keys.
    /// </summary>
    public static void EndLevel(int level, int car, int coins, int diamonds)
    {
        Amplitude amp = Amplitude.Instance;
        amp.logEvent("Finished level", new Dictionary<string, object>(){
            { "Level", level },
            { "Car", car },
            { "Get coins", coins },
            { "Get diamonds", diamonds }
        });
        SendFPS();
    }

    public static void MoneyX2(int coins, int diamonds)
    {
        Amplitude amp = Amplitude.Instance;
        amp.logEvent("X2 Money", new Dictionary<string, object>(){
            { "Get coins", coins },
            { "Get diamonds", diamonds }
        });
    }

    /// <summary>
    /// Takes a single frame-rate sample from MyFPSCounter at the moment of the call, tagged with
    /// the active scene name.
    /// </summary>
    public static void SendFPS()
    {
        var sceneName = SceneManager.GetActiveScene().name;
        Amplitude amp = Amplitude.Instance;
        amp.logEvent("FPS", new Dictionary<string, object>(){
            { "Scene", sceneName },
            { "FPS", MyFPSCounter.GetNowFPS()},
        });
    }

    public static void BuyGoods(string key)
    {
        Amplitude amp = Amplitude.Instance;
        amp.logEvent("Bought goods", new Dictionary<string, object>(){
            { "id goods", key }
        });
    }

    public static void BuyCar(int id)
    {
        Amplitude amp = Amplitude.Instance;
        amp.logEvent("Bought car", new Dictionary<string, object>(){
            { "Car", id }
        });
    }

    public static void BuyLevel(int id)
    {
        Amplitude amp = Amplitude.Instance;
        amp.logEvent("Bought level", new Dictionary<string, object>(){
            { "level", id}
        });
    }

    public static void BuyCarSkin(int idCar, int idSkin)
    {
        Amplitude amp = Amplitude.Instance;
        amp.logEvent("Bought skin", new Dictionary<string, object>(){
            { "Car", idCar },
            { "Skin", idSkin}
        });
    }

    /// <summary>
    /// The upgrade name is sent under the key Parametr.
    /// </summary>
    public static void BuyUpgradeCar(int car, string upgateName)
    {
        Amplitude amp = Amplitude.Instance;
        amp.logEvent("Upgrade car", new Dictionary<string, object>(){
            { "Car", car },
            { "Parametr", upgateName}
        });
    }

    /// <summary>
    /// This and the next three video events carry no properties; only the event name tells them
    /// apart.
    /// </summary>
    public static void WathchedAdsManikin()
    {
        Amplitude.Instance.logEvent("Video manikin");
    }

    public static void WathchedAdsManikinIfZero()
    {
        Amplitude.Instance.logEvent("Video manikin if zero");
    }

    public static void WathchedAdsCoins()
    {
        Amplitude.Instance.logEvent("Video coins");
    }

    public static void WathchedAdsDiamonds()
    {
        Amplitude.Instance.logEvent("Video diamonds");
    }

    public static void SharePhotoTap(int lvl)
    {
        Amplitude amp = Amplitude.Instance;
        amp.logEvent("PhotoShare Tap", new Dictionary<string, object>() {
            {"Level", lvl }
        });
    }

    public static void RateUs(string buttons)
    {
        Amplitude amp = Amplitude.Instance;
        amp.logEvent("RateUs", new Dictionary<string, object>() {
            {"Press", buttons}
        });
    }

    public static void SessionStart(int value)
    {
        Amplitude amp = Amplitude.Instance;
        amp.logEvent("SessionStart", new Dictionary<string, object>() {
            {"Index", value }
        });
    }

    /// <summary>
    /// Time is Time.realtimeSinceStartup, the seconds since the application started. It keeps
    /// counting while time scale is zero.
    /// </summary>
    public static void SessionEnd(int value)
    {
        Amplitude amp = Amplitude.Instance;
        amp.logEvent("SessionEnd", new Dictionary<string, object>() {
            {"Index", value },
            {"Time", Time.realtimeSinceStartup }
        });
    }

    /// <summary>
    /// Comics sends steps 4 and 5 and LevelButon sends step 7.
    /// </summary>
    public static void TutorialStep(int value)
    {
        Amplitude amp = Amplitude.Instance;
        amp.logEvent("TutorialStep", new Dictionary<string, object>() {
            {"Index", value }
        });
    }
}
