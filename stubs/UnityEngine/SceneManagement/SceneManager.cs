// A stand-in for Unity's scene manager (Unity is not rebuilt): scenes are the builders that the host registers.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static int sceneCountInBuildSettings => Host.Scenes.Count;

        // Loaded at the end of the frame, as Unity does.
        public static void LoadScene(string sceneName) => Host.pendingScene = sceneName;
    }
}
