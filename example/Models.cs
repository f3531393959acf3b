// The mascot model prefabs the scripts load by ResourcePath.ItemModelPath (crane reveal, prize screens): a body with a spring hair bone kept off the head.
using CatcherGame;
using PronamaChan;
using UnityEngine;

public static partial class Scenes
{
    public static void RegisterModels()
    {
        foreach (var p in MasterData.Read<PrizeItem>("PrizeItems"))
        {
            string path = ResourcePath.ItemModelPath(p.seriesNo, p.id);
            Build.Prefab(path, () => Model(path.Substring(path.LastIndexOf('/') + 1)));
        }
    }

    static GameObject Model(string name)
    {
        var springs = Build.Obj<SpringManager>(name);
        var head = Build.Obj<SpringCollider>("Head", springs.transform);
        head.transform.localPosition = new Vector3(0, 0.6f, 0);
        head.radius = 0.15f;
        var hair = Build.Obj<SpringBone>("Hair", springs.transform);
        hair.transform.localPosition = new Vector3(0.2f, 0.7f, 0);
        hair.boneAxis = new Vector3(0, -1, 0);
        hair.child = Build.Obj("Tip", hair.transform).transform;
        hair.child.localPosition = new Vector3(0, -0.4f, 0);
        hair.colliders = new[] { head };
        springs.springBones = new[] { hair };
        return springs.gameObject;
    }
}
