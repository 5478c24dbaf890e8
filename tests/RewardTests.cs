/*
 * Checks coin rewards and purchases: gifts, rewarded video ads, the menu ad timer, store voting,
 * coin packs bought through MyketIAB, and browsing and unlocking cars. Several tests repeat an
 * action after it succeeded and again after Restart, showing that one-time flags, coins, video
 * counts and timers persist across starts. Ad outcomes are driven by calling the Reward listener
 * methods directly and seeing which of the done or failed callbacks given to TaplighHelper.LoadAd
 * ran.
 */
using System;
using System.Linq;
using MyketPlugin;
using Tapligh;
using UnityEngine;
using Xunit;

public class RewardTests : GameTest
{
    /// <summary>
    /// Pays 50 and opens the page once; a second call neither pays nor opens, and after Restart the
    /// total stays 50, so the claimed flag is kept.
    /// </summary>
    [Fact]
    public void InstaGiftGivesFiftyOnceAndOpensThePage()
    {
        string printed = Play("call Menu.InstaGift", "wait 2");
        Assert.Contains("open instagram://", printed);
        Assert.Equal(50, Coins);
        Assert.Equal("50", Text("txtReward"));
        Assert.Equal("50", Text("txtCoin"));
        Assert.DoesNotContain("open", Play("call Menu.InstaGift"));
        Restart();
        Play("call Menu.InstaGift");
        Assert.Equal(50, Coins);
    }

    /// <summary>
    /// Coins arrive only when the ad closes after a full view, which needs the short wait; repeats
    /// before and after Restart keep the total at 50.
    /// </summary>
    [Fact]
    public void VideoGiftGivesFiftyAfterAFullVideoOnce()
    {
        Play("call Menu.VideoGift");
        Assert.Equal(0, Coins);
        Assert.Contains("Ad Closed After Full View", Play("wait 0.2"));
        Assert.Equal(50, Coins);
        Play("call Menu.VideoGift", "wait 0.2");
        Restart();
        Play("call Menu.VideoGift", "wait 0.2");
        Assert.Equal(50, Coins);
    }

    /// <summary>
    /// Pays 100 and starts a one-hour limit; read within seconds, the timer falls between 00:59:50
    /// and 00:59:59, and the limit still blocks a second ad after Restart.
    /// </summary>
    [Fact]
    public void MenuAdGivesAHundredThenWaitsAnHourAcrossStarts()
    {
        Play("call Menu.ShowMenuAd", "wait 0.2");
        Assert.Equal(100, Coins);
        Assert.True(GiftTimer.Instance.MenuGiftLimited);
        Assert.Matches("^00:59:5[0-9]$", Text("txtMenuAdTimer"));
        Play("call Menu.ShowMenuAd", "wait 0.2");
        Restart();
        Play("call Menu.ShowMenuAd", "wait 0.2");
        Assert.Equal(100, Coins);
        Assert.Matches("^00:59:5[0-9]$", Text("txtMenuAdTimer"));
    }

    /// <summary>
    /// Starts an EDIT intent on the store comment page once; neither a repeat nor a call after
    /// Restart starts another activity.
    /// </summary>
    [Fact]
    public void VoteOpensTheStoreCommentPageOnce()
    {
        string printed = Play("call Menu.Vote");
        Assert.Contains("start activity android.content.Intent { action=android.intent.action.EDIT, data=myket://comment?id=", printed);
        Assert.Contains("package=ir.mservices.market }", printed);
        Assert.DoesNotContain("start activity", Play("call Menu.Vote"));
        Restart();
        Assert.DoesNotContain("start activity", Play("call Menu.Vote"));
    }

    /// <summary>
    /// Only a close after full view calls done, a click calls neither, and every other ad result
    /// and every load error calls failed; outcome is reset before each value so a stale result
    /// cannot pass.
    /// </summary>
    [Fact]
    public void RewardedVideoResultsGoToDoneFailedOrNeither()
    {
        string outcome = null;
        foreach (AdResult result in Enum.GetValues<AdResult>())
        {
            outcome = "neither";
            TaplighHelper.Instance.LoadAd("unit", () => outcome = "done", () => outcome = "failed");
            Reward.OnAdListener(result, "token");
            string expected = result == AdResult.AD_VIDEO_CLOSED_AFTER_FULL_VIEW ? "done" : result == AdResult.AD_CLICKED ? "neither" : "failed";
            // Pairing the value with the outcome makes a failing assert name the enum value that
            // went wrong.
            Assert.Equal((result, expected), (result, outcome));
        }
        foreach (LoadErrorStatus error in Enum.GetValues<LoadErrorStatus>())
        {
            outcome = "neither";
            TaplighHelper.Instance.LoadAd("unit", () => outcome = "done", () => outcome = "failed");
            Reward.OnLoadErrorListener("unit", error);
            Assert.Equal((error, "failed"), (error, outcome));
        }
    }

    [Fact]
    public void VerifyTokenAndVersionAreLogged()
    {
        Assert.Contains("Token Verify Result : TOKEN_NOT_FOUND", Play("call TaplighHelper.VerifyToken", "wait 0.1"));
        Assert.Contains("Tapligh Version : ", Play("call TaplighHelper.GetTaplighVersion"));
    }

    /// <summary>
    /// With 0 coins the 1500-coin second car opens BuyCoin; each of the four packs is answered with
    /// purchaseFailed and nothing is credited.
    /// </summary>
    [Fact]
    public void CoinShopOpensWhenCoinsFallShortAndBillingAnswersUnpaid()
    {
        GoTo("SelectCar");
        Play("call SelectCar.NextCarButton", "call SelectCar.BuyCar");
        Assert.True(Shown("BuyCoin"));
        string printed = Play("call BuyCoin.Pack1", "call BuyCoin.Pack2", "call BuyCoin.Pack3", "call BuyCoin.Pack4", "wait 0.1");
        // Split returns one more piece than there are occurrences, so Length - 1 counts the
        // purchaseFailed messages.
        Assert.Equal(4, printed.Split("purchaseFailed").Length - 1);
        Assert.Equal(0, Coins);
        Play("call BuyCoin.Close");
        Assert.False(Shown("BuyCoin"));
    }

    [Fact]
    public void APaidPackIsCreditedAndConsumed()
    {
        MyketIAB.Charge = productId => true;
        GoTo("SelectCar");
        Play("call CoinPanel.BuyCoinPanelShow", "call BuyCoin.Pack3", "wait 0.1", "call BuyCoin.Pack1", "wait 0.1");
        // Pack3 and Pack1 together credit 3500.
        Assert.Equal(3500, Coins);
        Restart();
        GoTo("SelectCar");
        Assert.DoesNotContain("coins", Play("call CoinPanel.BuyCoinPanelShow", "wait 0.1"));
        Assert.Equal(3500, Coins);

        // The game starts again before the consume is answered: the pack stays in the inventory.
        Play("call BuyCoin.Pack2");
        Restart();
        GoTo("SelectCar");
        Play("call CoinPanel.BuyCoinPanelShow", "wait 0.1");
        // The pending Pack2 is credited when the panel reopens after Restart, giving 3500 + 1200 +
        // 1200 = 5900, and reopening again leaves 5900, so nothing is credited a further time.
        Assert.Equal(3500 + 1200 + 1200, Coins);
        Play("call BuyCoin.Close", "call CoinPanel.BuyCoinPanelShow", "wait 0.1");
        Assert.Equal(5900, Coins);
    }

    /// <summary>
    /// Car 1 is free, car 2 costs 1500 and car 3 needs 10 videos; twenty steps each way run past
    /// the ends, landing on a 3000 car, then 4000 one step back, and finally the unlocked first
    /// car.
    /// </summary>
    [Fact]
    public void CarsBrowseFromOneToFifteenLockedWithPriceOrVideos()
    {
        GoTo("SelectCar");
        Assert.False(Shown("Lock"));
        Play("call SelectCar.NextCarButton");
        Assert.True(Shown("Lock"));
        Assert.Equal("1500", Text("txtPrice"));
        Assert.NotNull(Find<SelectCar>().car.sprite);
        Assert.NotNull(Find<SelectCar>().brand.sprite);
        Play("call SelectCar.NextCarButton");
        Assert.True(Shown("VideoButton"));
        Assert.False(Shown("BuyButton"));
        Assert.Equal("10", Text("txtVideo"));
        for (int i = 0; i < 20; i++) Play("call SelectCar.NextCarButton");
        Assert.Equal("3000", Text("txtPrice"));
        Play("call SelectCar.PreviouseCarButton");
        Assert.Equal("4000", Text("txtPrice"));
        for (int i = 0; i < 20; i++) Play("call SelectCar.PreviouseCarButton");
        Assert.False(Shown("Lock"));
        Play("call SelectCar.StartCarwash", "wait 0.1");
        Assert.Equal(1, Profile.Instance.Car);
        Assert.Equal("Carwash", Player.Scene);
    }

    /// <summary>
    /// A full video lowers the count from 10 to 9 and the count survives Restart; StartCarwash
    /// stays in SelectCar while the car is locked, and nine more videos unlock car 3.
    /// </summary>
    [Fact]
    public void CarThreeUnlocksAfterTenFullVideosCountedAcrossStarts()
    {
        GoTo("SelectCar");
        Play("call SelectCar.NextCarButton", "call SelectCar.NextCarButton", "call SelectCar.BuyCar", "wait 0.2");
        Assert.Equal("9", Text("txtVideo"));
        Restart();
        GoTo("SelectCar");
        Play("call SelectCar.NextCarButton", "call SelectCar.NextCarButton");
        Assert.Equal("9", Text("txtVideo"));
        Play("call SelectCar.StartCarwash");
        Assert.Equal("SelectCar", Player.Scene);
        for (int i = 0; i < 9; i++) Play("call SelectCar.BuyCar", "wait 0.2");
        Assert.False(Shown("Lock"));
        Assert.False(Shown("VideoButton"));
        Play("call SelectCar.StartCarwash", "wait 0.1");
        Assert.Equal(3, Profile.Instance.Car);
    }

    /// <summary>
    /// 1200 coins do not cover 1500, so BuyCoin opens and nothing is spent; the loop runs seven
    /// steps from car 2 to car 9 at 1000, leaving 1200 - 1000 = 200.
    /// </summary>
    [Fact]
    public void ACarIsBoughtWithCoinsOnlyWhenTheyCoverItsPrice()
    {
        GoTo("SelectCar");
        Play("call CoinPanel.SetCoin 1200", "call SelectCar.NextCarButton");
        Play("call SelectCar.BuyCar");
        Assert.True(Shown("BuyCoin"));
        Assert.Equal(1200, Coins);
        Play("call BuyCoin.Close");
        for (int i = 2; i < 9; i++) Play("call SelectCar.NextCarButton");
        Assert.Equal("1000", Text("txtPrice"));
        Play("call SelectCar.BuyCar");
        Assert.False(Shown("Lock"));
        Assert.Equal(200, Coins);
        Assert.Equal("200", Text("txtCoin"));
        Play("call SelectCar.StartCarwash", "wait 0.1");
        Assert.Equal(9, Profile.Instance.Car);
    }

    /// <summary>
    /// Limits set before Restart still hold, the buy-coin one near 12 hours; backdating by 61
    /// minutes passes the one-hour span and 13 hours passes the 12-hour ones, so each limit clears
    /// and its key is deleted at the next start.
    /// </summary>
    [Fact]
    public void GiftTimersHoldAcrossStartsUntilTheirTimeIsUp()
    {
        Play("call GiftTimer.SetBuyCoinGiftLimit", "call GiftTimer.SetSpinLimited", "call GiftTimer.SetMenuGiftLimit");
        Restart();
        Assert.True(GiftTimer.Instance.BuyCoinGiftLimited);
        Assert.True(GiftTimer.Instance.SpinLimited);
        Assert.True(GiftTimer.Instance.MenuGiftLimited);
        Assert.InRange(GiftTimer.Instance.BuyCoinGiftTimer.TotalHours, 11.9, 12);
        PlayerPrefs.SetString("G1", DateTime.Now.AddMinutes(-61).ToString());
        PlayerPrefs.SetString("B1", DateTime.Now.AddHours(-13).ToString());
        PlayerPrefs.SetString("S1", Hashing.Encrypt(DateTime.Now.AddHours(-13).ToString(), true));
        Restart();
        Assert.False(GiftTimer.Instance.MenuGiftLimited);
        Assert.False(GiftTimer.Instance.BuyCoinGiftLimited);
        Assert.False(GiftTimer.Instance.SpinLimited);
        Assert.DoesNotContain(new[] { "G1", "B1", "S1" }, PlayerPrefs.HasKey);
        Assert.Equal("", Text("txtMenuAdTimer"));
    }

    /// <summary>
    /// Each call raises the counter by one, whatever its stored starting value.
    /// </summary>
    [Fact]
    public void TheLoseCounterRisesWithEachLoss()
    {
        Play("call GiftTimer.SetLoseTime");
        int first = GiftTimer.Instance.GetLoseTime();
        Play("call GiftTimer.SetLoseTime", "call GiftTimer.SetLoseTime");
        Assert.Equal(first + 2, GiftTimer.Instance.GetLoseTime());
    }
}
