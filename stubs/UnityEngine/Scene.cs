// Stand-in for Unity's UnityEngine.SceneManagement (not the real engine): build indexes registered by the host, loads at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        readonly int index;
        internal Scene(int index) { this.index = index; }

        // -1 when no scene (or an unregistered one)
        public int buildIndex => index;
        public static bool operator ==(Scene a, Scene b) => a.index == b.index;
        public static bool operator !=(Scene a, Scene b) => a.index != b.index;
        public override bool Equals(object o) => o is Scene s && s.index == index;
        public override int GetHashCode() => index;
    }

    public static class SceneManager
    {
        // At the end of the frame (the next one when called between frames): Single destroys every object not kept by
        // DontDestroyOnLoad, then the registered build makes the scene and its objects get Awake, OnEnable and Start.
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => Host.RequestScene(sceneBuildIndex, mode);
        public static Scene GetActiveScene() => new Scene(Host.activeScene);
        public static Scene GetSceneByBuildIndex(int buildIndex) => new Scene(Host.HasScene(buildIndex) ? buildIndex : -1);
    }
}
