// Stand-in for the Unity engine's UI and scene loading (UnityEngine.UI, UnityEngine.SceneManagement).
// Nothing is drawn: a Text holds its string, an Image its sprite. Scenes are built by the builders
// that the host registers under their names.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static Dictionary<string, System.Action> builders = new Dictionary<string, System.Action>();
        static Scene active;

        /// <summary>The host's hook: what LoadScene(name) builds.</summary>
        public static void Register(string name, System.Action build) { builders[name] = build; }

        public static Scene GetActiveScene() { return active; }

        /// <summary>Destroys all but the objects kept with DontDestroyOnLoad, then builds the scene.</summary>
        public static void LoadScene(string sceneName)
        {
            if (!builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' is not in the build");
                return;
            }
            Engine.Unload(false);
            active.name = sceneName;
            builders[sceneName]();
        }
    }
}
