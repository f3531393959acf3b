// Tests of energy: a play's cost and the timed refill, time away, and the energy window (coins, reward video).
using System;
using GoogleMobileAds.Api;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the energy system through the game host: each test seeds stored energy and coins, opens a
/// crane scene and taps through it, then checks the values saved in PrefsManager and what the top
/// bar and the energy window show. Text and Sprite read a label or an image's sprite name at an
/// object path. The traced numbers fix the rules: a play costs 5 of a 30 cap, 5 come back every 180
/// seconds, and coins buy energy at 100 a point, since 9 points took 900 of 1000 coins.
/// </summary>
public class EnergyTests
{
    // After the title, the stored energy and coins are set and the crane scene opens with its start button.
    static Game Catcher(int energy, long coins, string scene = "Catcher")
    {
        var game = new Game();
        game.Run("wait 3");
        PrefsManager.Instance.saveEnergyPoint(energy);
        PrefsManager.Instance.saveCoinCount(coins);
        // Four seconds let the crane scene come up to its start button, the state every caller
        // taps from.
        game.Run("scene " + scene, "wait 4");
        return game;
    }

    static string Text(Game game, string path)
    {
        return game.Find(path).GetComponent<Text>().text;
    }

    static string Sprite(Game game, string path)
    {
        return game.Find(path).GetComponent<Image>().sprite.name;
    }

    [Fact]
    public void PlaySpendsFiveAndFiveComeBackEvery180Seconds()
    {
        using var game = Catcher(30, 0);
        // The 1.1 seconds leave 178.9 seconds of the interval, and the timer digits read 2, 5, 8,
        // so the countdown shows 2:58, cut down to the whole second.
        game.Run("tap Canvas/StartButton", "wait 1.1");
        Assert.Equal(25, PrefsManager.Instance.EnergyPoint());
        Assert.Equal("Images/miniNum/mini_num_b2", Sprite(game, "Canvas/TopBar/EneBar/Ene0"));
        Assert.Equal("Images/miniNum/mini_num_b5", Sprite(game, "Canvas/TopBar/EneBar/Ene1"));
        Assert.Equal(25f / 30, game.Find("Canvas/TopBar/EneBar/Fill").GetComponent<Image>().fillAmount, 3);
        Assert.Equal("Images/miniNum/mini_num_2", Sprite(game, "Canvas/TopBar/EneBar/Time/Time1"));
        Assert.Equal("Images/miniNum/mini_num_5", Sprite(game, "Canvas/TopBar/EneBar/Time/Time2"));
        Assert.Equal("Images/miniNum/mini_num_8", Sprite(game, "Canvas/TopBar/EneBar/Time/Time3"));
        game.Run("wait 180");
        Assert.Equal(30, PrefsManager.Instance.EnergyPoint());
        Assert.Equal("MAX !", Text(game, "Canvas/TopBar/EneBar/Max"));
        Assert.False(game.Find("Canvas/TopBar/EneBar/Time").activeSelf);
    }

    [Theory]
    [InlineData(10, 20, 40)]
    [InlineData(28, 30, 220)]
    public void TimeAwayRefillsFiveEach180SecondsNeverPastMax(int before, int after, int secondsKept)
    {
        using var game = new Game();
        PrefsManager.Instance.saveEnergyPoint(before);
        // The last refill is put 400 seconds back, which is two whole intervals (360) with 40 left
        // over. From 10 that gives 20 and keeps 40. From 28 a single interval already reaches the
        // cap, so only 180 are used and 220 stay.
        PrefsManager.Instance.saveLastRecoveryTime(DateTime.Now.Ticks - 400 * TimeSpan.TicksPerSecond);
        game.Restart();
        game.Run("wait 3");
        Assert.Equal(after, PrefsManager.Instance.EnergyPoint());
        // The part of an interval not yet refilled stays saved for the next launch.
        Assert.InRange(DateTime.Now.Ticks - PrefsManager.Instance.LastRecoveryTime(), (secondsKept - 5) * TimeSpan.TicksPerSecond, (secondsKept + 5) * TimeSpan.TicksPerSecond);
    }

    [Fact]
    public void TooLittleEnergyOpensTheWindowWhereCoinsBuyEnergy()
    {
        // Energy 3 is short of the 5 a play costs, so Start opens the window instead, hides Back
        // and counts no play.
        using var game = Catcher(3, 1000);
        game.Run("tap Canvas/StartButton");
        Assert.False(game.Find("Canvas/TopBar/Back").activeSelf);
        Assert.Equal(0, PrefsManager.Instance.PlayCount());
        Assert.Equal("10", Text(game, "NeedEnergy(Clone)/PointEne"));
        // Up cannot pass 10 because 1000 coins at 100 a point buy no more.
        game.Run("tap NeedEnergy(Clone)/Up");
        Assert.Equal("10", Text(game, "NeedEnergy(Clone)/PointEne"));
        // Down sets 9, and buying spends 900: coins go from 1000 to 100 and energy from 3 to 12,
        // and the coin counter pads to six digits.
        game.Run("tap NeedEnergy(Clone)/Down", "tap NeedEnergy(Clone)/PointButton", "tap SimpleDialog(Clone)/OK");
        Assert.Equal(100, PrefsManager.Instance.CoinCount());
        Assert.Equal(12, PrefsManager.Instance.EnergyPoint());
        Assert.Equal("000100", Text(game, "Canvas/TopBar/Coin"));
        Assert.Equal("Energy +9 recovered!", Text(game, "NeedEnergy(Clone)/Upgrade/Text"));
        game.Run("tap NeedEnergy(Clone)/Close");
        Assert.True(game.Find("Canvas/TopBar/Back").activeSelf);
    }

    [Fact]
    public void EnergyWindowOffersAndUpGoNoFurtherThanTheRoomLeftAndOfferAnewAfterBuying()
    {
        // With 5000 coins the limit is the room left, 30 - 3 = 27, which one Up reaches.
        using var game = Catcher(3, 5000);
        game.Run("tap Canvas/StartButton", "tap NeedEnergy(Clone)/Up");
        Assert.Equal("27", Text(game, "NeedEnergy(Clone)/PointEne"));
        // 27 x 100 = 2700 leaves 2300 coins and a full bar, and the offer resets to the room now
        // left, 0, where Up cannot raise it.
        game.Run("tap NeedEnergy(Clone)/PointButton", "tap SimpleDialog(Clone)/OK");
        Assert.Equal(2300, PrefsManager.Instance.CoinCount());
        Assert.Equal(30, PrefsManager.Instance.EnergyPoint());
        Assert.Equal("0", Text(game, "NeedEnergy(Clone)/PointEne"));
        game.Run("tap NeedEnergy(Clone)/Up");
        Assert.Equal("0", Text(game, "NeedEnergy(Clone)/PointEne"));
        game.Run("tap NeedEnergy(Clone)/Close");
    }

    [Fact]
    public void BallMachineOpensTheSameFilledWindowAndItsCloseBringsBackBack()
    {
        using var game = Catcher(3, 1000, "CatcherBall");
        game.Run("tap Canvas/StartButton");
        Assert.Equal("START", Text(game, "Canvas/StartButton/Texts/Title"));
        Assert.Equal("10", Text(game, "NeedEnergy(Clone)/PointEne"));
        game.Run("tap NeedEnergy(Clone)/Close");
        Assert.True(game.Find("Canvas/TopBar/Back").activeSelf);
    }

    [Fact]
    public void TooFewCoinsSaySo()
    {
        using var game = Catcher(3, 50);
        game.Run("tap Canvas/StartButton", "tap NeedEnergy(Clone)/PointButton");
        Assert.Equal("Not enough coins.", Text(game, "SimpleDialog(Clone)/Message"));
        game.Run("tap SimpleDialog(Clone)/Cancel", "tap NeedEnergy(Clone)/Close");
        Assert.Equal(50, PrefsManager.Instance.CoinCount());
        Assert.Equal(3, PrefsManager.Instance.EnergyPoint());
    }

    [Fact]
    public void RewardVideoWithNoAdShowsTheErrorDialog()
    {
        using var game = Catcher(0, 0);
        game.Run("tap Canvas/StartButton", "tap NeedEnergy(Clone)/AdsButton");
        Assert.Equal("No video can be played right now.\nPlease try again later.", Text(game, "SimpleDialog(Clone)/Message"));
        game.Run("tap SimpleDialog(Clone)/Cancel", "tap NeedEnergy(Clone)/Close");
        Assert.Equal(0, PrefsManager.Instance.EnergyPoint());
    }

    [Fact]
    public void LoadedRewardVideoAddsTenToThirtyEnergyOnceClosed()
    {
        using var game = Catcher(0, 0);
        game.Run("tap Canvas/StartButton");
        // LoadForTest makes a video ready, so the same tap plays it, and a second later the reward
        // is added and reported with no error dialog.
        RewardBasedVideoAd.Instance.LoadForTest();
        game.Run("tap NeedEnergy(Clone)/AdsButton", "wait 1");
        Assert.InRange(PrefsManager.Instance.EnergyPoint(), 10, 30);
        Assert.StartsWith("Energy +", Text(game, "NeedEnergy(Clone)/Upgrade/Text"));
        Assert.Null(game.Find("SimpleDialog(Clone)"));
        game.Run("tap NeedEnergy(Clone)/Close");
    }
}
