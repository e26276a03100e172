// Stand-in for the Unity engine (no rendering, physics or sound): scene loading. There are no
// scene files; a host listens to sceneLoaded and builds the scene's objects.
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        private static string activeScene = string.Empty;
        private static string pendingScene;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        // As in Unity the load happens later: at the start of the next Engine.Tick.
        public static void LoadScene(string sceneName) => pendingScene = sceneName;

        public static Scene GetActiveScene() => new Scene(activeScene);

        // Destroys the old scene's root objects (not those kept by DontDestroyOnLoad), then lets
        // the host build the new one.
        internal static void LoadPending()
        {
            if (pendingScene == null)
            {
                return;
            }
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject go in Engine.gameObjects.Where(g => g.transform.parent == null && !g.dontDestroyOnLoad).ToList())
            {
                Engine.DestroyNow(go);
            }
            activeScene = name;
            sceneLoaded?.Invoke(new Scene(name), LoadSceneMode.Single);
        }

        internal static void Clear()
        {
            pendingScene = null;
            activeScene = string.Empty;
        }
    }
}
