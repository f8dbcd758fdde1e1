// Stand-in for Unity's UnityEngine.Object: names, cloning, deferred destruction and lookups in the
// hierarchy that Player holds.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        public static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            source.Clone(map).name += "(Clone)";
            foreach (var clone in map.Values)
            {
                if (!(clone is Component component) || component is Transform) continue;
                // Fields that point into the original's hierarchy point at the clone's counterparts.
                for (var type = component.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(component) is Object value && map.TryGetValue(value, out var counterpart))
                        {
                            field.SetValue(component, counterpart);
                        }
                    }
                }
            }
            foreach (var clone in map.Values)
            {
                if (clone is MonoBehaviour behaviour) behaviour.Call("Awake");
            }
            return (T)map[original];
        }

        /// <summary>
        /// Takes effect at the end of the frame; only GameObjects are destroyed here.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Player.destroyed.Add((GameObject)obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component)target).gameObject).kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            var found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>
        /// Components of type T on objects active in the hierarchy, in hierarchy order.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (var gameObject in Player.Active())
            {
                foreach (var component in gameObject.components)
                {
                    if (component is T match) found.Add(match);
                }
            }
            return found.ToArray();
        }
    }
}
