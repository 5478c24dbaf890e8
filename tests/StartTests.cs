/*
 * Checks startup and the menu. Loader hands over to Menu after about 1.5 s while the helper
 * objects stay shown, menu panels open and close, and StartGame leads to SelectCar. Coins are
 * stored encrypted in PlayerPrefs and shown again after Restart.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void LoaderShowsThenTheMenuWithTheHelpersKept()
    {
        Assert.Equal("Menu", Player.Scene);
        foreach (var helper in new[] { "Profile", "GiftTimer", "TaplighHelper", "MyketHelper" })
            Assert.True(Shown(helper), helper);
        Assert.NotNull(Profile.Instance);
        Assert.NotNull(GiftTimer.Instance);
    }

    /// <summary>
    /// 1.4 s still shows Loader and 1.6 s shows Menu, bracketing the switch at 1.5 s.
    /// </summary>
    [Fact]
    public void LoaderWaitsOneAndAHalfSeconds()
    {
        Player.Start("Loader");
        Player.Run(1.4f);
        Assert.Equal("Loader", Player.Scene);
        Player.Run(0.2f);
        Assert.Equal("Menu", Player.Scene);
    }

    [Fact]
    public void MenuPanelsOpenAndClose()
    {
        Play("call Menu.AboutDialog true");
        Assert.True(Shown("AboutPanel"));
        Play("call Menu.AboutDialog false", "call Menu.GiftDialog true");
        Assert.False(Shown("AboutPanel"));
        Assert.True(Shown("GiftPanel"));
        Play("call Menu.GiftDialog false", "call Menu.Exit");
        Assert.False(Shown("GiftPanel"));
        Assert.True(Shown("ExitPanel"));
        Play("call Menu.Cancel");
        Assert.False(Shown("ExitPanel"));
        Play("call Menu.Confirm");
        Assert.True(Player.Quit);
    }

    [Fact]
    public void StartGameOpensSelectCar()
    {
        Play("call Menu.StartGame");
        Assert.Equal("SelectCar", Player.Scene);
    }

    /// <summary>
    /// 30 added minus 5 leaves 25, stored under tvl16 only in encrypted form and shown again after
    /// Restart and after a scene change.
    /// </summary>
    [Fact]
    public void CoinsAreSavedEncryptedAndShownAtTheNextStart()
    {
        Assert.Equal("0", Text("txtCoin"));
        Play("call CoinPanel.AddCoin 30", "call CoinPanel.DecCoin 5");
        Assert.Equal("25", Hashing.Decrypt(PlayerPrefs.GetString("tvl16"), true));
        Assert.NotEqual("25", PlayerPrefs.GetString("tvl16"));
        Restart();
        Assert.Equal("25", Text("txtCoin"));
        Play("call Menu.StartGame", "wait 0.1");
        Assert.Equal("25", Text("txtCoin"));
    }
}
