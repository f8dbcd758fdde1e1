// Stand-in for Unity's GameObject: a named object with a RectTransform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new RectTransform();
            Attach(transform);
            Player.roots.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only the flag changes: no OnEnable or OnDisable is sent, unlike Unity.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (components.Find(required.type.IsInstanceOfType) == null) AddComponent(required.type);
            }
            var component = (Component)Activator.CreateInstance(componentType);
            Attach(component);
            // Awake runs at once even on an inactive object, unlike Unity, which holds it back
            // until the object first becomes active.
            if (component is MonoBehaviour behaviour) behaviour.Call("Awake");
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (var component in components)
            {
                if (component is T match) return match;
            }
            return default;
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        internal GameObject Clone(Dictionary<Object, Object> map)
        {
            var clone = new GameObject(name) { activeSelf = activeSelf };
            map[this] = clone;
            map[transform] = clone.transform;
            clone.transform.CopyFrom(transform);
            foreach (var component in components)
            {
                if (component is Transform) continue;
                var copy = component.Copy();
                clone.Attach(copy);
                map[component] = copy;
            }
            foreach (Transform child in transform)
            {
                child.gameObject.Clone(map).transform.SetParent(clone.transform);
            }
            return clone;
        }
    }
}
