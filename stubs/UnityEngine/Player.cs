// Stand-in for the Unity player's frame loop over the objects it holds. The start and the tests
// call Frame().
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Player
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        private static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

        /// <summary>
        /// One frame: Start for behaviours that have not had it, then Update, then the frame's
        /// Destroys, then a scene load asked for during the frame.
        /// </summary>
        public static void Frame()
        {
            var behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (var behaviour in behaviours)
            {
                if (behaviour.gameObject.activeInHierarchy && started.Add(behaviour)) behaviour.Call("Start");
            }
            foreach (var behaviour in behaviours)
            {
                if (behaviour.gameObject.activeInHierarchy && started.Contains(behaviour)) behaviour.Call("Update");
            }
            foreach (var gameObject in destroyed.ToArray())
            {
                Remove(gameObject);
            }
            destroyed.Clear();
            SceneManagement.SceneManager.LoadPending();
        }

        internal static void Remove(GameObject gameObject)
        {
            gameObject.transform.SetParent(null);
            roots.Remove(gameObject);
        }

        internal static IEnumerable<GameObject> Active()
        {
            var found = new List<GameObject>();
            foreach (var root in roots.ToArray()) Collect(root, found);
            return found;
        }

        private static void Collect(GameObject gameObject, List<GameObject> found)
        {
            if (!gameObject.activeSelf) return;
            found.Add(gameObject);
            foreach (Transform child in gameObject.transform) Collect(child.gameObject, found);
        }
    }
}
