// Stands in for Unity's engine: scene loading (applied by Player at the end of a frame) and AsyncOperation.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Player.activeScene };
        public static void LoadScene(string sceneName) => Player.pendingScene = sceneName;
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { scene = sceneName };
            Player.loads.Add(op);
            return op;
        }
    }
}
