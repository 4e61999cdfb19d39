// Part of the stand-in for the game engine: scenes and scene loading (the host registers each scene with a builder).
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    sealed class SceneData
    {
        internal readonly string name;
        internal readonly int index;
        internal SceneData(string name, int index) { this.name = name; this.index = index; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal float _progress;
        internal bool _isDone;
        public bool isDone => _isDone;
        public float progress => _progress;
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        readonly SceneData d;
        internal Scene(SceneData d) { this.d = d; }
        public string name => d?.name ?? "";
        public int buildIndex => d?.index ?? -1;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene(Engine.activeScene);
        // Both switch at the end of the current frame.
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Engine.LoadSceneAsync(sceneName);
    }
}
