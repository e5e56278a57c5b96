/*
 * Runs the game through scripted launches, taps and engine time to check reminders, ads,
 * translation and analytics against the game's log and saved player data. The helpers chain
 * together: ToMenu reaches the main menu, ToLevel0 starts the first level from there, and Results
 * ends a run. Each job test drives that path and then searches Log for the calls the game made.
 * The rule tests call NotificationsMethod, Translator and the ad switches directly. Some of these
 * set static force flags, such as ForceLoadFail and ForceNotReady, and clear them again before the
 * step they want to test.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Dordevel;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 14 (notifications), 15 (ads), 16 (localization) and 17 (analytics), and their rules.</summary>
public class ServiceTests : GameTest
{
    const string FreeAd = "DordevelAds: ShowAd";
    const string Interstitial = "AdMob: InterstitialAd.Show";

    /// <summary>A later launch (intro seen) that has reached the main menu.</summary>
    void ToMenu()
    {
        // The intro must already count as seen, so the launch goes to the menu instead of the
        // first-play path.
        PlayerData.IsFirstPlay = false;
        PlayerData.IntroCome = true;
        Launch(4);
        Tap("MainMenuController.OpenMainMenu", 2);
    }

    void ToLevel0()
    {
        Tap("DownWindow.TryStartPlay", 2);
        Tap("LevelButon[0].LoadLevel", 4);
    }

    /// <summary>What GameController reports when a run ends (the results window follows).</summary>
    void Results()
    {
        Tap("GameUIController.SetAndOpenResults 1200 4 6000 60 2 City", 3);
    }

    /// <summary>
    /// Runs the action under a temporary UI culture. The finally block restores the old culture
    /// even when the action throws, so later tests are not left in a different language.
    /// </summary>
    static void WithLanguage(string culture, Action action)
    {
        CultureInfo before = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        try
        {
            action();
        }
        finally
        {
            CultureInfo.CurrentUICulture = before;
        }
    }

    /// <summary>
    /// Counts log lines that contain the text, not occurrences within a line, so one line that
    /// mentions the text twice counts once.
    /// </summary>
    int Count(string text) => Log.Count(l => l.Contains(text));

    /// <summary>Whole hours from the time to the first one that falls between 09:00 and 21:00.</summary>
    static int HoursToDaytime(DateTime time)
    {
        // Starts at one hour, so the result is never zero even when the time is already in
        // daytime. Example: 20:30 gives 21:30 at h=1, which is still too late, and reaches 09:30
        // at h=13, so the result is 13; 12:00 gives 1.
        int h = 1;
        while (time.AddHours(h).Hour < 9 || time.AddHours(h).Hour >= 21)
        {
            h++;
        }
        return h;
    }

    // ------------------------------------------------------------------ jobs

    [Fact]
    public void LeavingTheGameSchedulesThreeDaytimeRemindersAndComingBackCancelsThem()
    {
        ToMenu();
        DateTime now = DateTime.Now;
        Engine.Quit();
        // The reminders are scheduled only when the engine quits, which is why the search comes
        // after Quit.
        string[] calls = Log.Where(l => l.Contains("CallStatic SetNotification(")).ToArray();
        Assert.Equal(3, calls.Length);
        for (int day = 1; day <= 3; day++)
        {
            // Keeps everything after the first "(" and splits it on ", ". Field 0 is the
            // reminder's day, field 1 its delay in milliseconds and field 3 its message.
            string[] args = calls[day - 1].Split('(', 2)[1].Split(", ");
            Assert.Equal(day.ToString(), args[0]);
            // The delay is whole days plus the hours to daytime, in milliseconds. Example: if now
            // is 12:00 and day is 1, the result is (24 + 1) × 3,600,000 = 90,000,000.
            long expected = (day * 24 + HoursToDaytime(now.AddDays(day))) * 3600L * 1000;
            Assert.Equal(expected, long.Parse(args[1]));
            Assert.Equal("Your dummies are ready to fly again!", args[3]);
        }

        // Remembers where the log ended, so the CancelAll check only looks at the relaunch.
        int left = Log.Count;
        Fresh();
        Launch();
        Assert.Contains(Log.Skip(left), l => l.Contains("CallStatic CancelAll"));
        AssertNoExceptions();
    }

    [Fact]
    public void AnInterstitialFollowsResultsAfterItsCooldownAndAFreeAdShowsInTheMenuWhenReady()
    {
        ToMenu();
        Assert.True(Logged("AdMob: BannerView.Show"));
        ToLevel0();
        Results();                                   // about 15 s after the ads started
        // The first results come before the interstitial cooldown has run out, so nothing may show
        // yet.
        Assert.False(Logged(Interstitial));
        Tap("GameUIController.Replay", 4);
        // Passes the cooldown, so the next results window brings exactly one interstitial.
        Engine.Run(40);
        Results();
        Assert.Equal(1, Count(Interstitial));

        Tap("GameUIController.LoadLevel 0", 6);      // the second race passed
        Assert.Equal("Start", Scene);
        // Returning to the Start scene alone shows no free ad; it appears once a menu window
        // opens.
        Assert.False(Logged(FreeAd));
        Tap("MainMenuController.OpenGarage", 2);
        Assert.Equal(1, Count(FreeAd));
        AssertNoExceptions();
    }

    [Fact]
    public void AnInterstitialThatFailedToLoadIsLoadedAgainAtTheNextMenu()
    {
        // The first interstitial load fails while the menu is reached, and the flag is cleared
        // right after. Only the reload that comes with the next menu can then provide the ad
        // counted below.
        GoogleMobileAds.Api.InterstitialAd.ForceLoadFail = true;
        ToMenu();
        GoogleMobileAds.Api.InterstitialAd.ForceLoadFail = false;
        ToLevel0();
        Tap("GameUIController.LoadLevel 0", 6);
        ToLevel0();
        Engine.Run(40);
        Results();
        Assert.Equal(1, Count(Interstitial));
    }

    [Fact]
    public void TheSystemLanguagePicksTheTranslationOfTheRaceHud()
    {
        WithLanguage("ru-RU", () => Launch(4));
        Assert.Equal("Game-1", Scene);
        // Speed is a private field, so reflection reads the HUD's speed label.
        Text speed = (Text)typeof(NavigationWindow).GetField("Speed", BindingFlags.Instance | BindingFlags.NonPublic)
            .GetValue(Find<NavigationWindow>());
        Assert.EndsWith(" км/ч", speed.text);
        AssertNoExceptions();
    }

    [Fact]
    public void TapsSendTheirAnalyticsEventsWithTheirProperties()
    {
        ToMenu();
        // Gives enough money to buy car 1, so NextCar can select an owned car whose upgrade the
        // garage offers.
        PlayerData.AddMoney(2200, TypeGoods.Money);
        PlayerData.BuyCar(1);
        Tap("MainMenuController.OpenGarage", 1.5f);
        Tap("GarageWindow.NextCar", 1.5f);
        Tap("ParamGarageVisual[0].PressBuyNextLevel");
        Tap("MainMenuController.BackPress", 1.5f);
        Tap("DownWindow.TryStartPlay", 2);
        // Buys level 1 and then starts level 0. Each action must log its own event with the
        // properties asserted below.
        Tap("LevelButon[1].LoadLevel");
        Tap("LevelButon[0].LoadLevel", 4);
        // SessionEnd is only expected after Quit.
        Engine.Quit();
        Assert.Contains("Amplitude Initialized", Log);
        Assert.Contains("Amplitude: SessionStart {Index=1}", Log);
        Assert.Contains("Amplitude: Upgrade car {Car=1, Parametr=Speed}", Log);
        Assert.Contains("Amplitude: Bought level {level=1}", Log);
        Assert.Contains("Amplitude: Start Level {Level=0, Car=1, Coins=500, Diamonds=0}", Log);
        Assert.Contains(Log, l => l.StartsWith("Amplitude: SessionEnd {Index=1, Time="));
        AssertNoExceptions();
    }

    // ------------------------------------------------------------------ rules

    [Fact]
    public void RemindersMoveToTheFirstWholeHourBetweenNineAndTwentyOne()
    {
        var day = new DateTime(2024, 3, 1);
        // The cases follow the same rule as HoursToDaytime. At 08:00 the next hour, 09:00, is
        // already allowed. At 20:00 the next hour is 21:00, which is dark, so the wait runs to
        // 09:00 the next day (13 h). At 07:30 the wait runs to 09:30 (2 h).
        Assert.Equal(3600, NotificationsMethod.GetSecondNextNotification(day.AddHours(12)));
        Assert.Equal(3600, NotificationsMethod.GetSecondNextNotification(day.AddHours(8)));
        Assert.Equal(3600, NotificationsMethod.GetSecondNextNotification(day.AddHours(19.5)));
        Assert.Equal(13 * 3600, NotificationsMethod.GetSecondNextNotification(day.AddHours(20)));
        Assert.Equal(11 * 3600, NotificationsMethod.GetSecondNextNotification(day.AddHours(22)));
        Assert.Equal(2 * 3600, NotificationsMethod.GetSecondNextNotification(day.AddHours(7.5)));
        // Daytime runs from 09:00 up to but not including 21:00, with a zero offset.
        Assert.False(NotificationsMethod.IsDarkTime(day.AddHours(9), TimeSpan.Zero));
        Assert.False(NotificationsMethod.IsDarkTime(day.AddHours(20.99), TimeSpan.Zero));
        Assert.True(NotificationsMethod.IsDarkTime(day.AddHours(21), TimeSpan.Zero));
        Assert.True(NotificationsMethod.IsDarkTime(day.AddHours(8.99), TimeSpan.Zero));
    }

    [Fact]
    public void TranslatorFallsBackToRowOneKeepsUnknownKeysAndFillsPlaceholders()
    {
        // A culture without its own translation falls back to row one, and here that row gives the
        // English text.
        WithLanguage("de-DE", () => Translator.Init(Languages.MULTI));
        Assert.Equal("Classic", Translator.Translate("CLASSIC"));
        WithLanguage("ru-RU", () => Translator.Init(Languages.MULTI));
        Assert.Equal("Классика", Translator.Translate("CLASSIC"));
        Assert.Equal("no such key", Translator.Translate("no such key"));
        // An unknown key comes back unchanged, even when values are passed.
        Assert.Equal("no such key", Translator.TranslateWithValue("no such key", 1));

        Translator.Init(Languages.En);
        Assert.Equal("I scored 1200 points on City! Can you crash harder?", Translator.TranslateWithValue("shareText", 1200, "City"));
        // shareText has placeholders, so calling it with no values throws instead of returning the
        // raw text.
        Assert.Throws<UnityException>(() => Translator.TranslateWithValue("shareText"));
    }

    [Fact]
    public void FreeAdsNeedAReadyProviderAnEvenRaceCountAndTheirCooldown()
    {
        ToMenu();
        // Lets the ad cooldown run out first, so only the provider and the race count can block
        // the ad below.
        Engine.Run(40);
        DordevelAds.ForceNotReady = true;
        Tap("MainMenuController.OpenGarage", 2);         // nothing ready
        DordevelAds.ForceNotReady = false;
        // One passed race is an odd count, so no free ad may show. The second race makes the count
        // even and allows exactly one.
        PlayerData.AddPassRaces();
        Tap("MainMenuController.OpenStore 0", 2);    // one race passed
        Assert.False(Logged(FreeAd));
        PlayerData.AddPassRaces();
        Tap("MainMenuController.OpenGarage", 2);
        Assert.Equal(1, Count(FreeAd));
        // Showing the ad restarts the cooldown, so the next window brings no second ad.
        Tap("MainMenuController.OpenStore 0", 2);    // the cooldown started again
        Assert.Equal(1, Count(FreeAd));
    }

    [Fact]
    public void ARefusedReceiptLeavesTheAdsOnAndNoAdsStopsEveryAd()
    {
        ToMenu();
        // Only coins_1000 is bought, yet the receipt is refused, so NoAds stays off and exactly
        // one AdsTimer is still running.
        UnityPurchasing.SimulatePaidPurchaseForTest("coins_1000");
        Assert.False(PlayerData.NoAds);
        Assert.Equal(0, PlayerData.GetNowMoney());
        Assert.Single(Engine.FindAll(typeof(AdsTimer)));

        PlayerData.ActivateNoAds();                  // what a valid receipt does
        AdData.StopAnyAds();
        // Gives the stopped timer time to remove itself before the check that no AdsTimer exists.
        Engine.Run(45);
        Assert.Empty(Engine.FindAll(typeof(AdsTimer)));
        Tap("MainMenuController.OpenGarage", 2);
        Assert.False(Logged(FreeAd));

        Engine.Quit();
        // The second run checks that after a fresh start a whole race, cooldown and results still
        // bring no interstitial and no shown ad.
        Fresh();
        int left = Log.Count;
        ToMenu();
        ToLevel0();
        Engine.Run(45);
        Results();
        Assert.Empty(Engine.FindAll(typeof(AdsTimer)));
        Assert.DoesNotContain(Log.Skip(left), l => l.Contains("InterstitialAd") || l.Contains("ADS SHOWED"));
        AssertNoExceptions();
    }
}
