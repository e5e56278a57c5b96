/*
 * Result tests: the payout once the manikin rests, saved level records, first-play rules, the
 * reward video offers, the photo card and replay with no manikins. Each test starts Game0 and
 * crashes through the RaceTest helpers, then runs time until the payout and the results window.
 * Coins and Diamonds restate the payout formula from the manikin's score and flight time, so
 * expected amounts follow whatever the run produced.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class ResultTests : RaceTest
{
    static GameUIController Ui => GameUIController.current;

    /// <summary>
    /// (time + 1) x score / 100, cut to int: score 1290 and time 2 give 3 x 1290 / 100 = 38.7, so
    /// 38 coins.
    /// </summary>
    static int Coins(float score, float time) => (int)((time + 1) * score / 100);

    /// <summary>
    /// One diamond per full 500 of score plus one per full 5 s of flight: score 1290 and time 6
    /// give 2 + 1 = 3.
    /// </summary>
    static int Diamonds(float score, float time) => (int)(Mathf.Floor(score / 500) + Mathf.Floor(time / 5));

    [Fact]
    public void RestingManikinPaysOutByTheFormulaAndTheResultsAnimateUntilSkipped()
    {
        StartLevel();
        Crash(100, 30, 60);
        float score = Find<ManikinScript>().GetScores(), time = Find<ManikinScript>().GetFlyTime();
        // Nothing is paid 4.8 s after the crash, and the payout has come by 5.3 s.
        Engine.Run(4.8f);
        Assert.Equal(0, PlayerData.GetNowMoney());
        Engine.Run(0.5f);
        Assert.Equal(Coins(score, time), PlayerData.GetNowMoney());
        Assert.Equal(Diamonds(score, time), PlayerData.GetNowDiamond());
        PlayerData.LevelData level = PlayerData.GetBoughtLevel(0);
        // The total record is the product (time + 1) x score, without the division by 100 used for
        // coins.
        Assert.Equal(new float[] { 1290, time, 30, 60, (time + 1) * score },
            new[] { level.ScoreRecord, level.FlyRecord, level.AltitudeRecord, level.RangeRecord, level.TotalScoreRecord });
        Engine.Run(1.5f);
        Assert.True(Ui.resultWindow.gameObject.activeSelf);
        // Before the skip the animated score does not yet read 1 290 (digits grouped by spaces);
        // after it, the final text shows.
        Assert.DoesNotContain(Texts(Ui.resultWindow), t => t.EndsWith(" 1 290"));
        Tap("ResultWindow.SkipResults", 0.1f);
        Assert.Contains(Texts(Ui.resultWindow), t => t.EndsWith(" 1 290"));
        Assert.Equal(Coins(score, time).ToString(), Texts(Field<MoneyVisual>(Ui.resultWindow, "money")).Single());
        Assert.Equal(1f, Field<CanvasGroup>(Ui.resultWindow, "buttons").alpha);
        Assert.True(Logged("Amplitude: Finished level {Level=0, Car=0, Get coins=" + Coins(score, time)));
        AssertNoExceptions();
    }

    [Fact]
    public void PickedUpBonusCountsOnceANewBounceRestartsTheFiveSecondWaitAndTheRunPaysOnce()
    {
        StartLevel();
        // Two entries into the same bonus count once, adding 10 on top of the payout.
        Send(Find<BonusScript>(), "OnTriggerEnter", CarBody);
        Send(Find<BonusScript>(), "OnTriggerEnter", CarBody);
        Crash(100);
        float score = Find<ManikinScript>().GetScores(), time = Find<ManikinScript>().GetFlyTime();
        Engine.Run(3);
        ManikinBody.velocity = ManikinBody.angularVelocity = new Vector3(3, 3, 3); // bounces off again
        Engine.Run(0.1f);
        ManikinBody.velocity = ManikinBody.angularVelocity = Vector3.zero;
        // 4 s after the second rest nothing is paid, because the bounce restarted the wait.
        Engine.Run(4);
        Assert.Equal(0, PlayerData.GetNowMoney());
        Engine.Run(1.2f);
        Assert.Equal(Coins(score, time) + 10, PlayerData.GetNowMoney());
        ManikinBody.velocity = ManikinBody.angularVelocity = new Vector3(3, 3, 3); // moves again after the payout
        Tap("GameUIController.BackPress"); // back to the flight view
        ManikinBody.velocity = ManikinBody.angularVelocity = Vector3.zero;
        Engine.Run(6);
        // Moving and resting again after the payout adds nothing more.
        Assert.Equal(Coins(score, time) + 10, PlayerData.GetNowMoney());
        AssertNoExceptions();
    }

    [Fact]
    public void RecordsOnlyRiseAndAreSavedAndAWeakRunGetsNoMoreMoneyOffer()
    {
        StartLevel();
        Crash(100, 30, 60);
        Engine.Run(6);
        float fly = PlayerData.GetBoughtLevel(0).FlyRecord, total = PlayerData.GetBoughtLevel(0).TotalScoreRecord;
        Tap("GameUIController.Replay", 2);
        Crash(6, 12, 30); // below the level's 500 hit points
        Engine.Run(6);
        Tap("ResultWindow.SkipResults");
        // The weak run gets no more-money offer.
        Assert.False(Ui.moreMoneyWindow.gameObject.activeSelf);
        int coins = PlayerData.GetNowMoney();
        // After a restart the first run's records stand and the money matches what was held
        // before.
        Fresh();
        PlayerData.LevelData level = PlayerData.GetBoughtLevel(0);
        Assert.Equal(new float[] { 1290, fly, 30, 60, total },
            new[] { level.ScoreRecord, level.FlyRecord, level.AltitudeRecord, level.RangeRecord, level.TotalScoreRecord });
        Assert.Equal(coins, PlayerData.GetNowMoney());
        AssertNoExceptions();
    }

    [Fact]
    public void FirstPlayRunPaysButShowsNoRecordsNoPhotoAndSavesNothing()
    {
        Launch();
        Crash(100, 30, 60);
        Engine.Run(6.5f);
        // The tutorial run pays during play, but its record badge stays hidden.
        Assert.True(PlayerData.GetNowMoney() > 0);
        Assert.Equal(0f, Field<CanvasGroup>(Ui.manikinFlyWindow, "heightNewRecord").alpha);
        Tap("ResultWindow.SkipResults");
        Assert.False(Field<PhotoScript>(Ui.resultWindow, "photo").gameObject.activeSelf);
        Engine.Quit();
        Fresh();
        // Nothing from that run comes back after a restart: money and the level's score record are
        // 0.
        Assert.Equal(0, PlayerData.GetNowMoney());
        Assert.Equal(0, PlayerData.GetBoughtLevel(0).ScoreRecord);
        AssertNoExceptions();
    }

    [Fact]
    public void MoreMoneyOfferPlaysAVideoDoublesThePayoutAndBackThenClosesTheResults()
    {
        StartLevel();
        Crash(100);
        Engine.Run(6);
        Tap("ResultWindow.SkipResults");
        Assert.True(Ui.moreMoneyWindow.gameObject.activeSelf);
        int coins = PlayerData.GetNowMoney(), diamonds = PlayerData.GetNowDiamond();
        // With the ad marked not ready, the no-reward popup shows and the money stays the same.
        Advertisement.ForceNotReady = true;
        Tap("MoreMoneyWindow.ShowRewardAd");
        Assert.True(Ui.noRewardPopupWindow.gameObject.activeSelf);
        Assert.Equal(coins, PlayerData.GetNowMoney());
        Advertisement.ForceNotReady = false;
        Tap("MoreMoneyWindow.ShowRewardAd", 2);
        // A shown video doubles both the coins and the diamonds of this run.
        Assert.Equal(2 * coins, PlayerData.GetNowMoney());
        Assert.Equal(2 * diamonds, PlayerData.GetNowDiamond());
        Assert.Contains("Amplitude: X2 Money {Get coins=" + coins + ", Get diamonds=" + diamonds + "}", Log);
        Assert.False(Ui.moreMoneyWindow.gameObject.activeSelf);
        Assert.Equal((2 * coins).ToString(), Texts(Field<MoneyVisual>(Ui.resultWindow, "money")).Single());
        Tap("GameUIController.BackPress"); // the results are what back closes now
        Assert.False(Ui.resultWindow.gameObject.activeSelf);
        AssertNoExceptions();
    }

    [Fact]
    public void PhotoCardOpensShareHandsThePictureOnAndTheGetPriceWindowPaysOnce()
    {
        StartLevel();
        Crash(6);
        Engine.Run(6);
        Tap("ResultWindow.SkipResults", 0);
        // A skip with no extra time shows the card already at full size.
        Assert.Equal(Vector3.one, Find<PhotoScript>().transform.localScale); // the card rests at full size
        Engine.Run(1);
        Tap("PhotoScript.OnPointerClick");
        Assert.True(Logged("Amplitude: PhotoShare Tap {Level=0}"));
        Tap("PhotoScript.Share", 0.5f);
        // Sharing saves the screenshot under DataPath and starts the share activity.
        Assert.True(File.Exists(Path.Combine(DataPath, "SPScreenshot.jpg")));
        Assert.True(Logged("startActivity"));
        Engine.Run(2);
        Assert.True(Ui.getPriceWindow.gameObject.activeSelf);
        int coins = PlayerData.GetNowMoney();
        // Choosing money pays 50 and closes the window.
        Tap("GetPriceWindow.ChooseMoney");
        Assert.Equal(coins + 50, PlayerData.GetNowMoney());
        Assert.False(Ui.getPriceWindow.gameObject.activeSelf);
        // A second share does not open the get-price window again.
        Tap("PhotoScript.Share", 3);
        Assert.False(Ui.getPriceWindow.gameObject.activeSelf);
        AssertNoExceptions();
    }

    [Fact]
    public void ResultsPlayOutUnskippedAndEndWithButtonsAndThePhotoCardInView()
    {
        StartLevel();
        Crash(6);
        Engine.Run(16);
        Assert.Equal(1f, Field<CanvasGroup>(Ui.resultWindow, "buttons").alpha);
        var photo = Find<PhotoScript>();
        Assert.Equal(1f, photo.GetComponent<CanvasGroup>().alpha);
        Assert.InRange(photo.transform.localScale.x, 0.9f, 1.2f); // its entrance ends at 1, then it pulses
        AssertNoExceptions();
    }

    [Fact]
    public void ReplayReloadsAndWithoutManikinsTheAdGivesFiveOnceThenTheShopOpensTheStore()
    {
        StartLevel();
        PlayerData.RemoveMoney(9, TypeGoods.Manikin); // the last one left
        Crash(6);
        Engine.Run(6);
        // The crash spends the last manikin, leaving 0.
        Assert.Equal(0, PlayerData.GetNowManikin());
        // Replay with no manikins opens the reward window instead of reloading.
        Tap("GameUIController.Replay");
        Assert.True(Ui.noManikinRewardWindow.gameObject.activeSelf);
        Tap("MoreMoneyWindow.ShowRewardAd", 1.5f);
        Assert.Equal(5, PlayerData.GetNowManikin());
        var race = MainGameController.current;
        Tap("GameUIController.Replay", 2);
        Assert.Equal("Game0", Scene);
        // Replay reloads Game0, so a new MainGameController takes over.
        Assert.NotSame(race, MainGameController.current);
        PlayerData.RemoveMoney(5, TypeGoods.Manikin);
        Tap("GameUIController.Replay");
        // Once the reward ad has been used, the shop window opens instead.
        Assert.True(Ui.noManikinShopWindow.gameObject.activeSelf);
        // GoToShop returns to Start and opens the store showing only manikin goods.
        Tap("GameUIController.GoToShop", 3);
        Assert.Equal("Start", Scene);
        Assert.All(Engine.FindAll(typeof(GoodsItem)).Cast<GoodsItem>(), g => Assert.Equal(TypeGoods.Manikin, g.GetTypeGoods));
        Assert.True(Find<StoreWindow>().gameObject.activeSelf);
        AssertNoExceptions();
    }
}
