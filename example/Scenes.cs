// The scenes the scripts load, built in code as the Unity player would load them from the scene files.
using UnityEngine;

public static partial class Scenes
{
    public static void Load(string name)
    {
        switch (name)
        {
            case "Splash": Splash(); break;
            case "Title": Title(); break;
            case "GameOver": GameOver(); break;
            case "Catcher": Catcher(); break;
            case "CatcherBall": CatcherBall(); break;
            case "Mission": Mission(); break;
            case "Select": Select(); break;
            case "MascotPrizeList": MascotPrizeList(); break;
            case "Prize": Prize(); break;
            case "PrizeList": PrizeList(); break;
            default: Debug.LogError("No scene named " + name); return;
        }
        // Every scene holds the GameDefines object, which spawns the persistent managers once.
        Defines();
    }
}
