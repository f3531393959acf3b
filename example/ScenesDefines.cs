// The GameDefines object every scene holds, and the persistent manager prefabs its LoadList_Awake spawns once.
using UnityEngine;

public static partial class Scenes
{
    static GameObject[] defines;

    // Prefabs die with Player.Reset, so Host.Boot drops them and the next scene builds them anew.
    public static void ClearDefines()
    {
        defines = null;
    }

    static void Defines()
    {
        defines ??= new[]
        {
            Build.Prefab(null, () =>
            {
                var gm = Build.Obj<GameManager>("GameManager");
                MasterData.Fill(gm);
                return gm.gameObject;
            }),
            // Before AppSound: its Awake finds the object named SoundManager.
            Build.Prefab(null, () => Build.Obj<SoundManager>("SoundManager").gameObject),
            Build.Prefab(null, () => Build.Obj<AppSound>("AppSound").gameObject),
        };
        Build.Obj<GameDefines>("GameDefines").LoadList_Awake = defines;
    }
}
