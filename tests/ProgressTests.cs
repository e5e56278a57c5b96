/*
 * Tests for the manikin restock timer and for saving and loading player progress, driven through
 * PlayerData, TimerBase and SaveController. Most tests reach the main menu through ToMenu, change
 * progress, then end the run with Engine.Quit or PlayerData.Save and restart with Fresh to check
 * what was read back. CloseFor makes the game seem closed for a while by moving the saved
 * lastSaveTime stamp backwards, so it has to run after a save and before the Fresh start that
 * loads it. The menu's manikin and countdown texts are read by reflection from private Text fields
 * of DownWindow.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 12 (manikin restock) and 13 (save and load), and the PlayerData and timer rules under them.</summary>
public class ProgressTests : GameTest
{
    /// <summary>
    /// Key of the restock timer in TimerBase; tests look it up to learn whether a restock is
    /// running, and a null result means none is.
    /// </summary>
    const string Restock = MagicNumbers.TimerFewManikin;

    /// <summary>A later launch (intro seen) that has reached the main menu.</summary>
    void ToMenu()
    {
        // Both flags are set before Launch, so this start counts as a later launch with the intro
        // already seen.
        PlayerData.IsFirstPlay = false;
        PlayerData.IntroCome = true;
        Launch(4);
        Tap("MainMenuController.OpenMainMenu", 2);
    }

    /// <summary>The main menu's manikin count ("n/10") and countdown texts.</summary>
    static string Manikins => Label("Trying");
    static string Countdown => Label("timerText");

    /// <summary>
    /// Reads a private instance Text field of the current menu's DownWindow by reflection. GetField
    /// returns null for a wrong field name, and the GetValue call then throws.
    /// </summary>
    static string Label(string field)
    {
        DownWindow down = MainMenuController.current.downWindow;
        return ((Text)typeof(DownWindow).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(down)).text;
    }

    /// <summary>
    /// The game stays closed that long: the saved last-save stamp, which the game charges its timers
    /// against (DateTime.Now minus it) at the next start, moves back through SaveController.
    /// </summary>
    static void CloseFor(double seconds)
    {
        // The save is loaded as object and its stamp is reached by reflection, so the helper does
        // not name the save type. GetField without binding flags finds public fields only, so
        // lastSaveTime must stay public.
        object save = SaveController.LoadPrefData<object>("Data");
        FieldInfo stamp = save.GetType().GetField("lastSaveTime");
        // A stamp T becomes T minus the given seconds, so CloseFor(150) makes the next start see
        // 150 s more since the last save.
        stamp.SetValue(save, ((DateTime)stamp.GetValue(save)).AddSeconds(-seconds));
        SaveController.SavePrefData("Data", save);
        // Writes the prefs out so the restart that follows reads the moved stamp.
        SPlayerPrefs.Save();
    }

    // ------------------------------------------------------------------ jobs

    [Fact]
    public void SpentManikinsComeBackOneEveryFiveMinutesAlsoWhileTheGameIsClosed()
    {
        ToMenu();
        Assert.True(PlayerData.RemoveMoney(3, TypeGoods.Manikin));
        // Spending three starts one 900 s timer with a check every 300 s; after 5 s the first
        // interval has 04:55 left.
        Engine.Run(5);
        Assert.Equal("7/10", Manikins);
        Assert.Equal("04:55", Countdown);

        // 500 s in all: one interval is credited (7 to 8) and the second is 200 s in, so 100 s,
        // 01:40, remain.
        Engine.Run(495);
        Assert.Equal("8/10", Manikins);
        Assert.Equal("01:40", Countdown);

        Engine.Quit();
        CloseFor(150);                                   // the running interval (100 s left) ends
        Fresh();
        ToMenu();
        // The 150 s closed finish the second interval (9/10) and carry 50 s into the third, so a
        // countdown still shows.
        Assert.Equal("9/10", Manikins);
        Assert.NotEqual("", Countdown);
        AssertNoExceptions();
    }

    [Fact]
    public void ProgressSurvivesARestartButTheTutorialRunIsNotSavedAndResetsCarZero()
    {
        // With IsFirstPlay still at its default this launch is the tutorial run, and the money
        // added during it must not reach the save.
        Launch();
        PlayerData.AddMoney(500, TypeGoods.Money);
        Engine.Quit();                                   // leaving the tutorial
        Assert.Equal(0, PlayerData.GetBoughtCar(0).nowSpeedLevel);
        Fresh();
        // After the restart the tutorial's 500 is gone and car 0 is back at level 0.
        Assert.Equal(0, PlayerData.GetNowMoney());
        Assert.Equal(0, PlayerData.GetBoughtCar(0).nowPowerLevel);

        ToMenu();
        PlayerData.AddMoney(2000, TypeGoods.Money);
        // 2000 is added and the desert costs 1500, so 500 should be left after the restart.
        Tap("DownWindow.TryStartPlay", 2);
        Tap("LevelButon[1].LoadLevel");                  // buys the desert for 1500
        Engine.Quit();
        // The quit writes the prefs file under DataPath.
        Assert.True(File.Exists(Path.Combine(DataPath, "PlayerPrefs.json")));
        Fresh();
        Assert.Equal(500, PlayerData.GetNowMoney());
        Assert.NotNull(PlayerData.GetBoughtLevel(1));
        // With saved progress a launch reaches the Start scene, where an unreadable save leads to
        // Comics instead.
        Launch();
        Assert.Equal("Start", Scene);
        AssertNoExceptions();
    }

    // ------------------------------------------------------------------ rules

    [Fact]
    public void RemoveMoneyRefusesWhenShortAndEventsComeAfterTheChange()
    {
        PlayerData.AddMoney(50, TypeGoods.Money);
        int seen = -1, events = 0;
        // The handlers read the balance when they run, so seen tells whether an event fires before
        // or after the change.
        PlayerData.AddMoneyEvent += (n, type) => { seen = PlayerData.GetNowMoney(); events++; };
        PlayerData.RemoveMoneyEvent += (n, type) => { seen = PlayerData.GetNowMoney(); events++; };

        // Each call asks for more than is held: 51 of 50 money, 1 of 0 diamonds, 11 of 10
        // manikins. A refusal fires no event, changes no balance and starts no restock.
        Assert.False(PlayerData.RemoveMoney(51, TypeGoods.Money));
        Assert.False(PlayerData.RemoveMoney(1, TypeGoods.Diamond));
        Assert.False(PlayerData.RemoveMoney(11, TypeGoods.Manikin));
        Assert.Equal(0, events);
        Assert.Equal(new[] { 50, 0, 10 }, new[] { PlayerData.GetNowMoney(), PlayerData.GetNowDiamond(), PlayerData.GetNowManikin() });
        Assert.Null(TimerBase.GetTimer(Restock));

        // Spending exactly the whole balance is allowed, and the event already sees the new
        // balance of 0.
        Assert.True(PlayerData.RemoveMoney(50, TypeGoods.Money));
        Assert.Equal(0, seen);
        PlayerData.AddMoney(70, TypeGoods.Money);
        Assert.Equal(70, seen);
        Assert.Equal(2, events);
        Assert.Null(TimerBase.GetTimer(Restock));        // only manikins start the restock
    }

    [Fact]
    public void SpendingManikinsAddsAnIntervalPerManikinAndAFinishedTimerIsReplacedKeepingItsCredits()
    {
        // Two spent manikins give a 600 s timer checked every 300 s, one interval per manikin.
        PlayerData.RemoveMoney(2, TypeGoods.Manikin);
        Timer timer = TimerBase.GetTimer(Restock);
        Assert.Equal(600, timer.GetTimer());
        Assert.Equal(300, timer.GetCheckTimer());
        // A further spend extends the same Timer object: 600 + 300 = 900.
        PlayerData.RemoveMoney(1, TypeGoods.Manikin);
        Assert.Same(timer, TimerBase.GetTimer(Restock));
        Assert.Equal(900, timer.GetTimer());

        timer.RemoveSecond(900);                         // all three intervals passed, not yet credited
        Assert.True(timer.IsComplite);
        // Spending while the stored timer is complete replaces it with a new 300 s timer, which
        // takes over the three uncredited intervals in QueueComplite.
        PlayerData.RemoveMoney(1, TypeGoods.Manikin);
        Timer next = TimerBase.GetTimer(Restock);
        Assert.False(next.IsComplite);
        Assert.Equal(300, next.GetTimer());
        Assert.Equal(3, next.QueueComplite.Count);
    }

    [Fact]
    public void RestockNeverGoesAboveTenAndStopsAtTen()
    {
        ToMenu();
        PlayerData.RemoveMoney(1, TypeGoods.Manikin);
        PlayerData.AddMoney(1, TypeGoods.Manikin);       // back to 10 another way: the restock stops
        Assert.Null(TimerBase.GetTimer(Restock));

        // 10 - 3 + 2 leaves 9 manikins, but the add does not shorten the timer.
        PlayerData.RemoveMoney(3, TypeGoods.Manikin);
        PlayerData.AddMoney(2, TypeGoods.Manikin);       // 9, three intervals still to run
        Assert.NotNull(TimerBase.GetTimer(Restock));
        Engine.Quit();
        // An hour closed covers all three intervals (900 s), and crediting them must stop at 10
        // instead of reaching 12.
        CloseFor(3600);
        Fresh();
        ToMenu();
        Engine.Run(2);
        Assert.Equal(10, PlayerData.GetNowManikin());
        Assert.Equal("10/10", Manikins);
        Assert.Null(TimerBase.GetTimer(Restock));
        // With no restock timer, the countdown text is empty.
        Assert.Equal("", Countdown);
    }

    [Fact]
    public void TimersCountDownEverySecondAndAreChargedTheClosedTimeUpToWhatIsLeft()
    {
        TimerBase.AddTimer("A", new Timer(600, 300));
        Engine.Run(100);
        Timer a = TimerBase.GetTimer("A");
        Assert.Equal(500, a.GetTimer());
        // The minutes and seconds count down to the next check, not to the end: 500 s left, the
        // next check at 300 left, so 200 s = 3 min 20 s.
        Assert.Equal(new[] { 3, 20 }, new[] { a.GetCurrentMinutes, a.GetCurrentSeconds });
        Engine.Run(200);
        // After 300 s one interval is done and its credit waits in the queue.
        Assert.Single(a.QueueComplite);
        Assert.Equal(300, a.GetCheckTimer());
        TimerBase.AddTimer("A", new Timer(300, 300));    // a second timer under the key adds its time
        // The total grows from 300 to 600 on the Timer already stored under the key, so it is
        // extended, not replaced.
        Assert.Equal(600, a.GetTimer());

        PlayerData.Save();
        // 7200 s closed is more than the 600 s left, so the timer is charged only what is left and
        // ends complete at 0.
        CloseFor(7200);
        Fresh();
        a = TimerBase.GetTimer("A");
        Assert.True(a.IsComplite);
        Assert.Equal(0, a.GetTimer());
        Assert.Equal(3, a.QueueComplite.Count);          // the one kept plus the two left
        Engine.Run(3);
        Assert.Equal(3, a.QueueComplite.Count);          // a finished timer is no longer counted down

        TimerBase.AddTimer("B", new Timer(900, 300));
        PlayerData.Save();
        CloseFor(610);
        Fresh();
        Timer b = TimerBase.GetTimer("B");
        Assert.Equal(2, b.QueueComplite.Count);          // two whole intervals, 10 s into the third
        // 900 - 610 = 290 s left, 290 s before the third check: 4 min 50 s.
        Assert.Equal(new[] { 4, 50 }, new[] { b.GetCurrentMinutes, b.GetCurrentSeconds });
    }

    [Fact]
    public void AnObscuredFloatGivesBackTheValueStored()
    {
        for (int i = 0; i < 10; i++)
        {
            // A new SFloat is built each round, and the float is compared exactly, so Value must
            // return the very value stored.
            Assert.Equal(0.1f, new SFloat(0.1f).Value);
        }
    }

    [Fact]
    public void EverySavedFieldSurvivesARestartAndAnUnreadableSaveStartsANewGame()
    {
        Assert.True(PlayerData.IsFirstPlay);
        PlayerData.AddMoney(1234, TypeGoods.Money);
        PlayerData.AddMoney(56, TypeGoods.Diamond);
        // 10 - 4 = 6 manikins, which starts a restock of 4 x 300 = 1200 s.
        PlayerData.RemoveMoney(4, TypeGoods.Manikin);
        PlayerData.BuyCar(2);
        PlayerData.CarData car = PlayerData.GetBoughtCar(2);
        car.nowSpeedLevel = 3;
        car.BoughtSkins.Add(1);
        car.idActiveSkin = 1;
        PlayerData.IdActiveCar = 2;
        PlayerData.BuyLevel(1);
        PlayerData.GetBoughtLevel(1).TotalScoreRecord = 6000;
        PlayerData.ActivateNoAds();
        PlayerData.RateUs = true;
        PlayerData.NextRateUsRacing = 12;
        PlayerData.AddPassRaces();
        PlayerData.NewSession();
        PlayerData.IntroCome = true;
        PlayerData.soundVolume = 0;
        PlayerData.musicVolume = 0.5f;
        // These three flags are set only to show below that a restart does not bring them back.
        PlayerData.WasStart = PlayerData.WillOpenShop = PlayerData.noManikinAdsShowed = true;
        // The stamp written by Save must fall between the moments just before and just after the
        // call.
        DateTime before = DateTime.Now;
        PlayerData.Save();
        DateTime saved = PlayerData.GetLastSaveTime;
        Assert.InRange(saved, before, DateTime.Now);

        Fresh();
        Assert.Equal(new[] { 1234, 56, 6 }, new[] { PlayerData.GetNowMoney(), PlayerData.GetNowDiamond(), PlayerData.GetNowManikin() });
        Assert.Equal(2, PlayerData.IdActiveCar);
        Assert.Equal(3, PlayerData.GetBoughtCar(2).nowSpeedLevel);
        Assert.Equal(1, PlayerData.GetIdBoughtSkinOfBoughtCar(2, 1));
        Assert.Equal(6000, PlayerData.GetBoughtLevel(1).TotalScoreRecord);
        Assert.True(PlayerData.NoAds && PlayerData.RateUs && PlayerData.IntroCome);
        Assert.Equal(new[] { 12, 1, 1 }, new[] { PlayerData.NextRateUsRacing, PlayerData.GetCountPassRaces, PlayerData.GetNowSession() });
        Assert.Equal(new[] { 0f, 0.5f }, new[] { PlayerData.soundVolume, PlayerData.musicVolume });
        // Precision 0 rounds to whole seconds, which allows for a fraction charged between save
        // and restart.
        Assert.Equal(1200, TimerBase.GetTimer(Restock).GetTimer(), 0);
        Assert.Equal(saved, PlayerData.GetLastSaveTime);
        // After a restart with a save, IsFirstPlay and the three flags set above all read false.
        Assert.False(PlayerData.IsFirstPlay || PlayerData.WasStart || PlayerData.WillOpenShop || PlayerData.noManikinAdsShowed);

        // Text that is not a save under the Data key makes the next start a new game: 0 money, 10
        // manikins, no car 2 and the Comics scene.
        SPlayerPrefs.SetString("Data", "not a save");
        SPlayerPrefs.Save();
        Fresh();
        Launch();
        Assert.Equal(new[] { 0, 10 }, new[] { PlayerData.GetNowMoney(), PlayerData.GetNowManikin() });
        Assert.Null(PlayerData.GetBoughtCar(2));
        Assert.Equal("Comics", Scene);
    }
}
