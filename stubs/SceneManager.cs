// Stand-in for UnityEngine.SceneManagement, written for this project: scenes are the builders
// that the host registers with Engine.AddScene, by build index in that order.
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name => Engine.activeScene < 0 ? null : Engine.scenes[Engine.activeScene].name;
        public GameObject[] GetRootGameObjects() => Engine.Roots();
    }

    public static class SceneManager
    {
        /// <summary>Switches at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.Load(sceneBuildIndex, 0);
        public static void LoadScene(string sceneName) => Engine.Load(Engine.IndexOf(sceneName), 0);

        /// <summary>Done on the next frame, then switches.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.Load(Engine.IndexOf(sceneName), 1);

        public static Scene GetActiveScene() => new Scene();
    }
}
