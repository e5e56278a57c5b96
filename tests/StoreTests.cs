/*
 * Drives the store window from the main menu and checks which goods each tab lists, what free
 * video goods and refused paid purchases give, and what the popups then show. The helpers read
 * private fields: TakePopup is the store's reward popup and Amount is the text of a MoneyVisual.
 * Each test starts past the first play and at the menu, then checks PlayerData against the
 * on-screen amounts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class StoreTests : MenuScreenTest
{
    /// <summary>
    /// Lists every GoodsItem the engine finds, so each tab check covers all goods on screen.
    /// </summary>
    static GoodsItem[] Shown() => Engine.FindAll(typeof(GoodsItem)).Cast<GoodsItem>().ToArray();

    NoMoneyPopupWindow TakePopup => Field<NoMoneyPopupWindow>(Menu.storeWindow, "addMoneyPopupWindow");

    static string Amount(Component owner, string field) => Field<Text>(Field<MoneyVisual>(owner, field), "textValue").text;

    [Fact]
    public void TabsFilterTheGoodsFreeVideoCreditsThroughThePopupAndPaidGoodsAreNotPaid()
    {
        PastFirstPlay();
        ToMenu();
        Tap("MainMenuController.OpenStore 0", 1.5f);
        Assert.True(Open(Menu.storeWindow));
        // Tab 0 lists only coin goods and StoreTrigger[1] only diamond goods.
        Assert.All(Shown(), g => Assert.Equal(TypeGoods.Money, g.GetTypeGoods));
        Tap("StoreWindow.ChooseNewTypeGoods StoreTrigger[1]");
        Assert.All(Shown(), g => Assert.Equal(TypeGoods.Diamond, g.GetTypeGoods));
        Tap("GoodsItem[0].Buy");
        // The video reward is added to PlayerData right away, but the top bar still shows 0 until
        // TakeGoods closes the popup.
        Assert.Equal(5, PlayerData.GetNowDiamond());
        Assert.True(Logged("Amplitude: Video diamonds"));
        Assert.True(Open(TakePopup));
        Assert.Equal("0", Amount(Menu.topWindow, "bDiamond"));
        Tap("StoreWindow.TakeGoods");
        Assert.False(Open(TakePopup));
        Assert.Equal("5", Amount(Menu.topWindow, "bDiamond"));
        Tap("StoreWindow.ChooseNewTypeGoods StoreTrigger[0]");
        // The second coin good is paid, and its receipt is refused. It plays the fail sound,
        // grants no coins and opens no reward popup.
        Tap("GoodsItem[1].Buy", 0.5f);
        Assert.True(Logged("UnityPurchasing: purchase of coins_1000 not paid"));
        Assert.True(Find<Sounder>().IsPlaying("BadBuySound"));
        Assert.Equal(0, PlayerData.GetNowMoney());
        Assert.False(Open(TakePopup));
        AssertNoExceptions();
    }

    [Fact]
    public void FreeManikinsAreCappedAtTenAndOfferedByTheTabOnlyAtFiveOrFewer()
    {
        PastFirstPlay();
        // Removes 3 manikins, and the +3 video reward brings the count back to 10. WillOpenShop
        // makes the menu open the store by itself.
        PlayerData.RemoveMoney(3, TypeGoods.Manikin);
        PlayerData.WillOpenShop = true;
        ToMenu();
        Assert.True(Open(Menu.storeWindow));
        Tap("GoodsItem[0].Buy");
        Assert.Equal(10, PlayerData.GetNowManikin());
        Assert.Equal("+3", Amount(TakePopup, "moneyVisualType"));
        Assert.True(Logged("Amplitude: Video manikin"));
        Tap("StoreWindow.TakeGoods");
        GameObject freeManikins = Field<GameObject>(Menu.storeWindow, "manikinFreeGood");
        Tap("StoreWindow.ChooseNewTypeGoods StoreTrigger[2]");
        // At 10 manikins the manikin tab hides the free good. After 5 more are removed (10 − 5 =
        // 5), the tab offers it again.
        Assert.False(freeManikins.activeSelf);
        PlayerData.RemoveMoney(5, TypeGoods.Manikin);
        Tap("StoreWindow.ChooseNewTypeGoods StoreTrigger[2]");
        Assert.True(freeManikins.activeSelf);
        AssertNoExceptions();
    }

    [Fact]
    public void PaidPurchasesWithRefusedReceiptsGrantNothingAndPlayTheFailSound()
    {
        PastFirstPlay();
        ToMenu();
        Tap("MainMenuController.OpenStore 0", 1.5f);
        Assert.False(Find<Sounder>().IsPlaying("BadBuySound"));
        foreach (string key in new[] { "coins_1000", "diamonds_50", "manikins_10" })
        {
            // Each simulated purchase reports Complete, so its receipt is finished, but none of
            // the three grants anything. Manikins stay at 10, NoAds stays off and the ad timer
            // keeps running.
            Assert.Equal(PurchaseProcessingResult.Complete, UnityPurchasing.SimulatePaidPurchaseForTest(key));
        }
        Engine.Run(0.5f);
        Assert.True(Find<Sounder>().IsPlaying("BadBuySound"));
        Assert.Equal(0, PlayerData.GetNowMoney());
        Assert.Equal(0, PlayerData.GetNowDiamond());
        Assert.Equal(10, PlayerData.GetNowManikin());
        Assert.False(PlayerData.NoAds);
        Assert.NotNull(Find<AdsTimer>());
        Assert.False(Open(TakePopup));
        Assert.False(Logged("inapp_purchased") || Logged("Bought goods"));
        AssertNoExceptions();
    }

    [Fact]
    public void WithNoVideoReadyAFreeGoodOpensTheNoRewardPopupAndCanBeTriedAgain()
    {
        PastFirstPlay();
        ToMenu();
        Advertisement.ForceNotReady = true;
        Tap("MainMenuController.OpenStore 0", 1.5f);
        // With no video ready, the free good shows its unavailable button before it is tapped.
        Assert.True(Field<GameObject>(Find<GoodsItem>(0), "ButtonBuyVideoUnvailable").activeSelf);
        Tap("GoodsItem[0].Buy", 1.5f);
        Assert.True(Open(Menu.noRewardPopupWindow));
        Assert.Equal(0, PlayerData.GetNowMoney());
        Assert.False(Logged("Advertisement: Show"));
        // Closing the no-reward popup leaves the good usable: once a video is ready again, the
        // same tap grants 100 coins.
        Tap("NoRewardPopupWindow.PressYes");
        Assert.False(Open(Menu.noRewardPopupWindow));
        Advertisement.ForceNotReady = false;
        Tap("GoodsItem[0].Buy");
        Assert.Equal(100, PlayerData.GetNowMoney());
        AssertNoExceptions();
    }

    [Fact]
    public void AFreeGoodSetUpFromItsStoreItemCanBeBought()
    {
        PastFirstPlay();
        ToMenu();
        Tap("MainMenuController.OpenStore 0", 1.5f);
        // Sets the first item up again from the free_coins store item, so buying it must still
        // grant 100 coins.
        Find<GoodsItem>(0).SetAsExample(StoreItems.Get("free_coins"));
        Tap("GoodsItem[0].Buy");
        Assert.Equal(100, PlayerData.GetNowMoney());
    }
}
