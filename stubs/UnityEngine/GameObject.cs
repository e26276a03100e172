// Stand-in for the Unity engine (no rendering, physics or sound): GameObject, Component,
// Behaviour, MonoBehaviour.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroyOnLoad;
        private Transform transformComponent;
        private bool active = true;

        public GameObject() : this("New Game Object")
        {
        }

        // A new object is active and at the root.
        public GameObject(string name)
        {
            this.name = name;
            Engine.gameObjects.Add(this);
            Attach(new Transform());
        }

        public Transform transform => transformComponent;

        public GameObject gameObject => this;

        public int layer { get; set; }

        public bool activeSelf => active;

        public bool activeInHierarchy => !destroyed && active && (transformComponent.parent == null || transformComponent.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active != value)
            {
                active = value;
                Engine.Refresh(this);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform))
            {
                return ReplaceTransform();
            }
            // Unity's AddComponent also adds the components named by a RequireComponent attribute
            // on the type; this one creates only the type asked for.
            Component component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            if (component is Behaviour behaviour)
            {
                Engine.Sync(behaviour);
            }
            return component;
        }

        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        // Depth first, this object first; inactive objects only when asked.
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            if (includeInactive || activeInHierarchy)
            {
                found.AddRange(GetComponents<T>());
            }
            foreach (Transform child in transformComponent.children)
            {
                found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            }
            return found.ToArray();
        }

        // Starts at this object, as Unity's does.
        public T GetComponentInParent<T>()
        {
            // Inactive objects are searched too here, whereas Unity's GetComponentInParent called
            // with no argument returns components only from active objects.
            for (Transform t = transformComponent; t != null; t = t.parent)
            {
                T[] found = t.gameObject.GetComponents<T>();
                if (found.Length > 0)
                {
                    return found[0];
                }
            }
            return default(T);
        }

        private void Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
            Engine.components.Add(component);
            if (component is Transform t)
            {
                transformComponent = t;
            }
        }

        // The RectTransform takes the place of the Transform: same parent, children, sibling
        // index and local values.
        private RectTransform ReplaceTransform()
        {
            if (transformComponent is RectTransform existing)
            {
                return existing;
            }
            Transform old = transformComponent;
            RectTransform rect = new RectTransform();
            rect.owner = this;
            rect.localPosition = old.localPosition;
            rect.localRotation = old.localRotation;
            rect.localScale = old.localScale;
            rect.parentTransform = old.parentTransform;
            if (old.parentTransform != null)
            {
                List<Transform> siblings = old.parentTransform.children;
                siblings[siblings.IndexOf(old)] = rect;
            }
            foreach (Transform child in old.children)
            {
                child.parentTransform = rect;
                rect.children.Add(child);
            }
            old.children.Clear();
            components[components.IndexOf(old)] = rect;
            Engine.components[Engine.components.IndexOf(old)] = rect;
            old.destroyed = true;
            transformComponent = rect;
            return rect;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner;

        public Transform transform => owner.transform;

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>() => owner.GetComponent<T>();

        public T[] GetComponents<T>() => owner.GetComponents<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false) => owner.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        // Lifecycle state: Awake ran, Start ran, OnEnable delivered without a later OnDisable.
        internal bool awoken;
        internal bool started;
        internal bool running;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    Engine.Sync(this);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // Calls the method of that name after `time` seconds of scaled game time.
        public void Invoke(string methodName, float time) => Engine.QueueInvoke(this, methodName, time);
    }
}
