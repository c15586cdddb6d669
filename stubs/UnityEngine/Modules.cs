// A stand-in for Unity's UI and scene modules, not Unity; Host.RunFrame loads the scene.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
        public Color color = new(1, 1, 1, 1);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// An unknown name is not checked here, so the next frame throws; Unity logs an error.
        /// </summary>
        public static void LoadScene(string sceneName) => Host.sceneToLoad = sceneName;
    }
}
