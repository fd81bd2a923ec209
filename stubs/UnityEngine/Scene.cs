// Stand-in for the Unity engine's scene manager: a load is done at the end of the frame through the host's scene builders.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { EngineHost.RequestScene(sceneName); }
        public static Scene GetActiveScene() { return new Scene { name = EngineHost.SceneName }; }
    }
}
