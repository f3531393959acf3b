// Tests of the machine select screen: the snapping strip, today's sets per machine, start and back.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Drives the machine select screen: a horizontal strip of machine columns 220 units apart that
/// snaps to the nearer column once scrolling stops, a list of sets for the current machine, and
/// Start, which loads that machine's scene and stores the chosen machine and set in GameManager.
/// Catches are counted per machine, kept across a restart and shown on each machine's column.
/// </summary>
public class SelectTests
{
    // A new game in Japanese, the language stored as already chosen.
    static Game Japanese()
    {
        var game = new Game();
        PlayerPrefs.SetInt("LocalizeChecked", 1);
        return game;
    }

    static float StripX(Game game)
    {
        return game.Find("Canvas/MachineScroll/Content").transform.localPosition.x;
    }

    [Fact]
    public void ShowsTheMachineAndItsSetsThenStartsTheCrane()
    {
        using var game = Japanese();
        // Four saved catches on machine 0 show as its count.
        PlayerPrefs.SetInt("MachinePrizeCount0", 4);
        var shown = game.Run("scene Select", "wait 1", "show Canvas/MachineScroll/Content/Machine0", "show Canvas/PrizeScroll");
        Assert.Contains("Title \"クレーンキャッチャー\"", shown);
        Assert.Contains("Lv \"レベル 1\"", shown);
        Assert.Contains("countTitle \"獲得数\"", shown);
        Assert.Contains("countText \"4個\"", shown);
        Assert.Contains("Prize0 isOn=true", shown);
        Assert.Contains("Text \"セット3\"", shown);
        Assert.DoesNotContain("Prize3", shown);
        // Half a second after Start the loading screen is up, and a second later the crane scene
        // runs with machine 0 and set 0.
        Assert.Contains("Mark1", game.Run("tap Canvas/Start", "wait 0.5", "show Canvas/Loading"));
        game.Run("wait 1");
        Assert.Equal("Catcher", SceneManager.GetActiveScene().name);
        Assert.Equal(0, GameManager.instance.selectedMachineID);
        Assert.Equal(0, GameManager.instance.selectedPrizeNumber);
    }

    [Fact]
    public void CatchesAreCountedOnTheMachinePlayedAndKept()
    {
        using var game = new Game();
        game.Run("wait 3", "scene Catcher", "wait 4");
        // Two catches on machine 0 survive a restart while machine 1 stays at 0, both shown with
        // the English unit.
        game.CatchAPrize();
        game.CatchAPrize();
        game.Restart();
        game.Run("wait 3", "scene Select", "wait 1");
        Assert.Contains("countText \"2 pcs\"", game.Run("show Canvas/MachineScroll/Content/Machine0"));
        Assert.Contains("countText \"0 pcs\"", game.Run("show Canvas/MachineScroll/Content/Machine1"));
    }

    [Fact]
    public void SnapsToTheNearerColumnOnceScrollingStops()
    {
        using var game = new Game();
        // A 100-unit drag rests at -100 with the set list hidden and then snaps back to 0, because
        // 100 is less than half of 220. A 110-unit drag, exactly half, snaps on to -220 and
        // machine 1.
        game.Run("scene Select", "wait 1", "drag Canvas/MachineScroll -100 0", "wait 0.2");
        Assert.Equal(-100, StripX(game));
        Assert.False(game.Find("Canvas/PrizeScroll/Content").activeSelf);
        game.Run("wait 1");
        Assert.Equal(0, StripX(game));
        game.Run("drag Canvas/MachineScroll -110 0", "wait 1");
        Assert.Equal(-220, StripX(game));
        Assert.Equal(1, game.Find("Canvas/MachineScroll").GetComponent<SelectMachineScrollController>().currentMachine);
        // Resting a fraction short of the column still counts as on it.
        game.Find("Canvas/MachineScroll/Content").transform.localPosition = new Vector3(-219.99f, 0, 0);
        game.Run("wait 0.1");
        Assert.True(game.Find("Canvas/PrizeScroll/Content").activeSelf);
    }

    [Fact]
    public void LeftAndRightStepOneColumnWithoutPassingTheEnds()
    {
        using var game = new Game();
        // Left at the first column does nothing, and two Rights stop at -220, the last column.
        game.Run("scene Select", "wait 1", "tap Canvas/Left");
        Assert.Equal(0, StripX(game));
        game.Run("tap Canvas/Right", "tap Canvas/Right");
        Assert.Equal(-220, StripX(game));
        game.Run("tap Canvas/Left");
        Assert.Equal(0, StripX(game));
    }

    [Fact]
    public void MachineOneShowsItsSetsAndStartsTheBallMachine()
    {
        using var game = Japanese();
        // Tapping Prize2 moves the selection off Prize0, so Start opens the ball machine with set
        // 2.
        var shown = game.Run("scene Select", "wait 1", "tap Canvas/Right", "wait 1", "tap Canvas/PrizeScroll/Content/Prize2",
            "show Canvas/MachineScroll/Content/Machine1", "show Canvas/PrizeScroll");
        Assert.Contains("Title \"ボールキャッチャー\"", shown);
        Assert.Contains("Text \"セット1\"", shown);
        Assert.Contains("Prize0 isOn=false", shown);
        Assert.Contains("Prize2 isOn=true", shown);
        game.Run("tap Canvas/Start", "wait 2");
        Assert.Equal("CatcherBall", SceneManager.GetActiveScene().name);
        Assert.Equal(1, GameManager.instance.selectedMachineID);
        Assert.Equal(2, GameManager.instance.selectedPrizeNumber);
    }

    [Fact]
    public void BackReturnsToTheTitle()
    {
        using var game = new Game();
        game.Run("scene Select", "wait 1", "tap Canvas/TopBar/Back", "wait 1");
        Assert.Equal("Title", SceneManager.GetActiveScene().name);
    }
}
