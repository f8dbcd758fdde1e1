// Stand-in for Unity's SceneManager: a load at the end of the frame destroys every root object not
// kept by DontDestroyOnLoad, then raises sceneLoaded, on which the host builds the scene.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static string sceneToLoad;

        public static event Action<string> sceneLoaded;

        public static void LoadScene(string sceneName)
        {
            sceneToLoad = sceneName;
        }

        internal static void LoadPending()
        {
            if (sceneToLoad == null) return;
            var sceneName = sceneToLoad;
            sceneToLoad = null;
            foreach (var root in Player.roots.ToArray())
            {
                if (!root.kept) Player.Remove(root);
            }
            sceneLoaded?.Invoke(sceneName);
        }
    }
}
