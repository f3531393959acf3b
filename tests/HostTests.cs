// Tests of the host itself: boot to the title, and its answers to bad commands.
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Checks the host itself: it starts in the splash scene and reaches the title after three seconds,
/// and Run keeps going past bad commands, returning one report line per failing command in order,
/// for an unknown verb, a missing object, an unknown key and a wait that is not a number.
/// </summary>
public class HostTests
{
    [Fact]
    public void BootsToTitle()
    {
        using var game = new Game();
        Assert.Equal("Splash", SceneManager.GetActiveScene().name);
        game.Run("wait 3");
        Assert.Equal("Title", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ReportsBadCommands()
    {
        using var game = new Game();
        var lines = game.Run("fly", "tap Nowhere/Button", "key Nokey down", "wait soon").Split('\n');
        Assert.Equal("unknown command: fly", lines[0].Trim());
        Assert.Equal("no object Nowhere/Button", lines[1].Trim());
        Assert.StartsWith("bad command: key Nokey down", lines[2]);
        Assert.StartsWith("bad command: wait soon", lines[3]);
    }
}
