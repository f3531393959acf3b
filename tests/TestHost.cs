// Test helper: boots the host with a fresh persistent folder and runs host commands, as typed on standard input.
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public class Game : IDisposable
{
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "crane-test-" + Guid.NewGuid().ToString("N"));

    public Game()
    {
        // The same system language whatever the machine's LANG; a test wanting another sets it.
        Application.systemLanguage = SystemLanguage.English;
        Host.Boot(Dir);
    }

    // Boots again on the same folder: the next launch of the app.
    public void Restart()
    {
        Host.Boot(Dir);
    }

    // What the commands printed.
    public string Run(params string[] commands)
    {
        var output = new StringWriter();
        foreach (var c in commands) Host.Execute(c, output);
        return output.ToString();
    }

    // One Catcher round from its start button: both moves released at once, the first box caught, carried to the goal,
    // revealed, and Next tapped.
    public void CatchAPrize()
    {
        Run("tap Canvas/StartButton", "press Canvas/MoveButton", "release Canvas/MoveButton", "press Canvas/MoveButton", "release Canvas/MoveButton",
            "wait 4", "enter Catcher/Claw Items/ItemBox(Clone)", "wait 7.5", "enter Machine/Goal Items/Dropped/ItemBox(Clone)", "wait 5",
            "tap Canvas/PrizeWaku/Next", "wait 3");
    }

    public GameObject Find(string path)
    {
        return Host.Find(path);
    }

    public void Dispose()
    {
        Player.Reset();
        Directory.Delete(Dir, true);
    }
}
