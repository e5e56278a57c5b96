using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Reaches the main menu as a later launch does: the first launch plays the tutorial and quits,
/// then the next launch (intro already seen) goes to Start.
/// </summary>
public abstract class MenuScreenTest : GameTest
{
    protected MainMenuController Menu => MainMenuController.current;

    /// <summary>Launches into Start: the start screen, or (skipStart) straight to the main menu.</summary>
    protected void ToMenu(bool skipStart = true, float seconds = 2f)
    {
        PlayerData.WasStart = skipStart;
        Launch(seconds);
        Assert.Equal("Start", Scene);
    }

    protected static bool Open(Component window) => window.gameObject.activeSelf;
}

public class MenuTests : MenuScreenTest
{
    [Fact]
    public void ComicsPagesTurnAndTheFinalPageLoadsTheMenuAndMarksTheIntroSeen()
    {
        Launch();
        Engine.Quit();
        Fresh();
        Launch();
        Assert.Equal("Comics", Scene);
        Assert.Equal(1f, PlayerData.musicVolume);
        Comics comics = Find<Comics>();
        Tap("Comics.Next");
        Assert.Equal(0f, comics.Pages[1].localPosition.x, 1);
        Tap("Comics.Prev");
        Assert.Equal(0f, comics.Pages[0].localPosition.x, 1);
        Tap("Comics.OnBeginDrag 600,300", 0);
        Tap("Comics.OnDrag 450,300,-150,0", 0);
        Tap("Comics.OnEndDrag 300,300");
        Assert.Equal(0f, comics.Pages[1].localPosition.x, 1);
        Assert.False(PlayerData.IntroCome);
        Tap("Comics.Next");
        Tap("Comics.Next", 2);
        Assert.Equal("Start", Scene);
        Assert.True(PlayerData.IntroCome);
        Assert.Equal(0.1f, PlayerData.musicVolume);
        AssertNoExceptions();
    }

    [Fact]
    public void StartScreenOpensAndLeadsToTheMainMenuWithItsWindows()
    {
        PastFirstPlay();
        PlayerData.AddMoney(250, TypeGoods.Money);
        PlayerData.AddMoney(7, TypeGoods.Diamond);
        PlayerData.RemoveMoney(2, TypeGoods.Manikin);
        ToMenu(skipStart: false, seconds: 0.5f);
        Assert.True(Logged("Amplitude: SessionStart {Index=1}"));
        Tap("MainMenuController.FastOpenStart", 0);
        Assert.Equal(3f, Time.timeScale);
        Engine.Run(2);
        Assert.True(Open(Menu.startWindow));
        Assert.Equal(1f, Time.timeScale);
        Tap("MainMenuController.CloseStart", 0);
        Tap("MainMenuController.OpenMainMenu", 1.5f);
        Assert.False(Open(Menu.startWindow));
        Assert.True(Open(Menu.topWindow) && Open(Menu.leftWindow) && Open(Menu.downWindow));
        Assert.Equal("250", Field<Text>(Field<MoneyVisual>(Menu.topWindow, "bMoney"), "textValue").text);
        Assert.Equal("7", Field<Text>(Field<MoneyVisual>(Menu.topWindow, "bDiamond"), "textValue").text);
        Assert.Equal("8/10", Field<Text>(Menu.downWindow, "Trying").text);
        Assert.Matches(@"^0\d:\d\d$", Field<Text>(Menu.downWindow, "timerText").text);
        Assert.False(Open(Menu.rateUsWindow));
        AssertNoExceptions();
    }

    [Fact]
    public void GarageUpgradesBuysASkinAndACarAndClosingMakesTheShownOwnedCarActive()
    {
        PastFirstPlay();
        PlayerData.AddMoney(2400, TypeGoods.Money);
        ToMenu();
        Tap("MainMenuController.OpenGarage", 1.5f);
        Assert.True(Open(Menu.garageWindow));
        Tap("ParamGarageVisual[0].PressBuyNextLevel");
        Assert.Equal(1, PlayerData.GetBoughtCar(0).nowSpeedLevel);
        Assert.Equal("2", Field<Text>(Find<ParamGarageVisual>(0), "textLevel").text);
        Tap("bShowSkins.bPress");
        Tap("bColorPreview[1].OnPointerClick", 1.5f);
        Tap("GarageWindow.TryBuySkin", 1.5f);
        Assert.Equal(1, PlayerData.GetBoughtCar(0).idActiveSkin);
        Tap("GarageWindow.NextCar", 1.5f);
        Tap("GarageWindow.TryBuyCar", 1.5f);
        Assert.NotNull(PlayerData.GetBoughtCar(1));
        Assert.Equal(0, PlayerData.GetNowMoney());
        Assert.Equal(0, PlayerData.IdActiveCar);
        Tap("MainMenuController.BackPress", 1.5f);
        Assert.False(Open(Menu.garageWindow));
        Assert.True(Open(Menu.downWindow));
        Assert.Equal(1, PlayerData.IdActiveCar);
        Assert.True(Logged("Amplitude: Bought car {Car=1}"));
        AssertNoExceptions();
    }

    [Fact]
    public void LevelListShowsRecordsAndPricesBuysALockedLevelAndStartsAnOwnedOne()
    {
        PastFirstPlay();
        PlayerData.GetBoughtLevel(0).TotalScoreRecord = 1234.5f;
        PlayerData.AddMoney(30, TypeGoods.Diamond);
        ToMenu();
        Tap("DownWindow.TryStartPlay", 1.5f);
        Assert.True(Open(Menu.chooseLevelWindow));
        LevelButon owned = Find<LevelButon>(0), locked = Find<LevelButon>(2);
        Assert.Equal("1234", Field<Text>(owned, "TextScore").text);
        Assert.False(Field<GameObject>(owned, "LockImage").activeSelf);
        Assert.True(Field<GameObject>(locked, "LockImage").activeSelf);
        Assert.Equal("30", Field<Text>(Field<MoneyVisual>(locked, "bBuy"), "textValue").text);
        Tap("LevelButon[2].LoadLevel");
        Assert.NotNull(PlayerData.GetBoughtLevel(2));
        Assert.Equal(0, PlayerData.GetNowDiamond());
        Assert.False(Field<GameObject>(locked, "LockImage").activeSelf);
        Tap("LevelButon[0].LoadLevel", 0.6f);
        Assert.True(Open(Menu.loadingWindow));
        Assert.Equal("Start", Scene);
        Engine.Run(1);
        Assert.Equal("Game0", Scene);
        Assert.True(Logged("Amplitude: Start Level {Level=0, Car=0"));
        AssertNoExceptions();
    }

    [Fact]
    public void SettingsToggleMusicAndSoundTheIconsAndSourcesFollowAndTheChoiceIsSaved()
    {
        PastFirstPlay();
        ToMenu();
        Tap("MainMenuController.OpenSettings", 1.5f);
        ButtonSoundMusic musicIcon = Find<ButtonSoundMusic>(0), soundIcon = Find<ButtonSoundMusic>(1);
        Sprite on = Field<Sprite>(musicIcon, "On");
        Assert.Same(on, Field<Image>(musicIcon, "ico").sprite);
        Tap("SettingsWindow.PressMusic");
        Tap("SettingsWindow.PressSound");
        Tap("ButtonSoundMusic[0].Change");
        Tap("ButtonSoundMusic[1].Change");
        Assert.Same(Field<Sprite>(musicIcon, "Off"), Field<Image>(musicIcon, "ico").sprite);
        Assert.Same(Field<Sprite>(soundIcon, "Off"), Field<Image>(soundIcon, "ico").sprite);
        Assert.Equal(0f, Field<AudioSource>(Find<MainMusic>(), "source").volume);
        Assert.Equal(0f, AudioListener.volume);
        AudioSource[] sources = Find<Sounder>().GetComponentsInChildren<AudioSource>();
        Assert.NotEmpty(sources);
        Assert.All(sources, s => Assert.Equal(0f, s.volume));
        Tap("SettingsWindow.PressMusic");
        Assert.Equal(0.1f, PlayerData.musicVolume);
        Engine.Quit();
        Fresh();
        Assert.Equal(0.1f, PlayerData.musicVolume);
        Assert.Equal(0f, PlayerData.soundVolume);
        Launch();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Game0");
        Engine.Run(1);
        Assert.All(Engine.FindAll(typeof(EngineSound)), e => Assert.Equal(0f, Field<AudioSource>(e, "nitroSource").volume));
        AssertNoExceptions();
    }

    [Fact]
    public void A2DSoundCountsAsPlayingOnlyUntilItsClipEndsAlsoOnASourceThatLooped()
    {
        PastFirstPlay();
        ToMenu();
        SoundsList.Get("SoundGet").isLoop = true;
        for (int i = 0; i < 6; i++)
        {
            Sounder.Play2D(i < 5 ? "SoundGet" : "MoneyCash"); // the last one cuts off a looping source
        }
        Assert.True(Find<Sounder>().IsPlaying("MoneyCash"));
        Engine.Run(1.5f);
        Assert.False(Find<Sounder>().IsPlaying("MoneyCash"));
        Assert.True(Find<Sounder>().IsPlaying("SoundGet"));
    }

    [Fact]
    public void AWindowRefusesToOpenWhileOpenOrClosingAndToCloseWhileClosed()
    {
        PastFirstPlay();
        ToMenu();
        BaseWindow settings = Menu.settingsWindow;
        CanvasGroup cg = settings.GetComponent<CanvasGroup>();
        Assert.False(settings.CloseWindow(0.5f));
        Assert.True(settings.OpenWindow(0.5f));
        Assert.False(cg.blocksRaycasts);
        Assert.False(settings.OpenWindow(0.5f));
        Engine.Run(0.6f);
        Assert.True(cg.blocksRaycasts);
        Assert.Equal(1f, cg.alpha);
        Assert.True(settings.CloseWindow(0.5f));
        Assert.False(cg.blocksRaycasts);
        Engine.Run(0.2f);
        Assert.False(settings.OpenWindow(0.5f));
        Engine.Run(0.4f);
        Assert.False(Open(settings));
        Assert.False(settings.CloseWindow(0.5f));
        AssertNoExceptions();
    }

    [Fact]
    public void BackReturnsThroughTheScreensInOrderAndTheStartScreenBeginsANewSession()
    {
        PastFirstPlay();
        ToMenu(skipStart: false, seconds: 4);
        Tap("MainMenuController.CloseStart", 0);
        Tap("MainMenuController.OpenMainMenu", 1.5f);
        Tap("MainMenuController.OpenGarage", 1.5f);
        Tap("MainMenuController.OpenStore 0", 1.5f);
        Assert.True(Open(Menu.storeWindow));
        Assert.False(Open(Menu.garageWindow));
        Tap("MainMenuController.BackPress", 1.5f);
        Assert.True(Open(Menu.garageWindow));
        Assert.False(Open(Menu.storeWindow));
        Assert.Equal(-2.66f, Field<Transform>(Menu, "pointLookCamera").localPosition.y);   // lowered again
        Tap("MainMenuController.BackPress", 1.5f);
        Assert.False(Open(Menu.garageWindow));
        Assert.True(Open(Menu.downWindow));
        Assert.False(Logged("SessionStart {Index=2}"));
        Tap("MainMenuController.BackPress", 3.5f);
        Assert.False(Open(Menu.downWindow) || Open(Menu.topWindow) || Open(Menu.leftWindow));
        Assert.True(Open(Menu.startWindow));
        Assert.True(Logged("Amplitude: SessionStart {Index=2}"));
        AssertNoExceptions();
    }

    [Fact]
    public void NoMoneyPopupYesOpensTheStoreOnThatCurrencyAndNoGoesBack()
    {
        PastFirstPlay();
        ToMenu();
        Tap("MainMenuController.OpenGarage", 1.5f);
        Tap("GarageWindow.NextCar", 1.5f);
        Tap("GarageWindow.NextCar", 1.5f);
        Tap("GarageWindow.TryBuyCar", 1.5f);
        Assert.Null(PlayerData.GetBoughtCar(2));
        Assert.True(Open(Menu.noMoneyPopupWindow));
        Assert.False(Open(Menu.garageWindow));
        Tap("NoMoneyPopupWindow.PressYes", 1.5f);
        Assert.False(Open(Menu.noMoneyPopupWindow));
        Assert.True(Open(Menu.storeWindow));
        Assert.All(Engine.FindAll(typeof(GoodsItem)), g => Assert.Equal(TypeGoods.Diamond, ((GoodsItem)g).GetTypeGoods));
        Tap("MainMenuController.BackPress", 1.5f);
        Assert.True(Open(Menu.garageWindow));
        Tap("ParamGarageVisual[0].PressBuyNextLevel", 1.5f);
        Assert.Equal(TypeGoods.Money, Menu.noMoneyPopupWindow.typeGoods);
        Assert.True(Open(Menu.noMoneyPopupWindow));
        Tap("NoMoneyPopupWindow.PressNo", 1.5f);
        Assert.False(Open(Menu.noMoneyPopupWindow));
        Assert.True(Open(Menu.garageWindow));
        Assert.Equal(0, PlayerData.GetBoughtCar(0).nowSpeedLevel);
        AssertNoExceptions();
    }

    [Fact]
    public void RateUsShowsWhenDueLaterPutsItFiveRacesOnAndYesStopsIt()
    {
        PastFirstPlay();
        for (int i = 0; i < 5; i++)
        {
            PlayerData.AddPassRaces();
        }
        ToMenu();
        Assert.True(Open(Menu.rateUsWindow));
        Tap("RateUsWindow.PressLater");
        Assert.False(Open(Menu.rateUsWindow));
        Assert.Equal(10, PlayerData.NextRateUsRacing);
        Assert.True(Logged("Amplitude: RateUs {Press=LATER}"));
        Tap("MainMenuController.OpenSettings", 1.5f);
        Tap("MainMenuController.BackPress", 1.5f);
        Assert.False(Open(Menu.rateUsWindow));
        for (int i = 0; i < 5; i++)
        {
            PlayerData.AddPassRaces();
        }
        Tap("MainMenuController.OpenSettings", 1.5f);
        Tap("MainMenuController.BackPress", 1.5f);
        Assert.True(Open(Menu.rateUsWindow));
        Tap("RateUsWindow.PressYes");
        Tap("RateUsWindow.PressOk");
        Assert.True(PlayerData.RateUs);
        Assert.True(Logged("Amplitude: RateUs {Press=YES}"));
        Tap("MainMenuController.OpenSettings", 1.5f);
        Tap("MainMenuController.BackPress", 1.5f);
        Assert.False(Open(Menu.rateUsWindow));
        AssertNoExceptions();
    }

    [Fact]
    public void StartWithoutManikinsAndALockedLevelWithoutMoneyOpenTheNoMoneyPopupInstead()
    {
        PastFirstPlay();
        PlayerData.RemoveMoney(10, TypeGoods.Manikin);
        ToMenu();
        Tap("DownWindow.TryStartPlay", 1.5f);
        Assert.False(Open(Menu.chooseLevelWindow));
        Assert.True(Open(Menu.noMoneyPopupWindow));
        Assert.Equal(TypeGoods.Manikin, Menu.noMoneyPopupWindow.typeGoods);
        Tap("NoMoneyPopupWindow.PressNo", 1.5f);
        Assert.True(Open(Menu.downWindow));
        PlayerData.AddMoney(1, TypeGoods.Manikin);
        Tap("DownWindow.TryStartPlay", 1.5f);
        Tap("LevelButon[1].LoadLevel", 1.5f);
        Assert.Null(PlayerData.GetBoughtLevel(1));
        Assert.Equal(TypeGoods.Money, Menu.noMoneyPopupWindow.typeGoods);
        Assert.True(Open(Menu.noMoneyPopupWindow));
        Assert.False(Open(Menu.chooseLevelWindow));
        Assert.Equal("Start", Scene);
        AssertNoExceptions();
    }
}
