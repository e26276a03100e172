// Stand-in for the Unity engine (no rendering, physics or sound): the frame pump that a host
// calls in place of Unity's player loop (Engine is not a Unity name), the lifecycle messages, and
// Time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        private record PendingInvoke(MonoBehaviour target, string method, double due);

        private record PendingDestroy(Object target, double due);

        // Live objects in creation order.
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();

        private static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        private static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // One frame: destroys asked for between frames, the layout of what changed between frames
        // (Unity lays canvases out at the end of the frame in which they changed), a pending scene
        // load, Start, FixedUpdate, Update, due Invokes, LateUpdate, then the destroys of the frame.
        public static void Tick(float deltaTime)
        {
            DestroyDue();
            foreach (UI.HorizontalLayoutGroup group in Live().OfType<UI.HorizontalLayoutGroup>().Where(g => g.running))
            {
                group.Layout();
            }
            SceneManager.LoadPending();
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.now += Time.deltaTime;
            Time.frameCount++;
            foreach (Behaviour b in Live())
            {
                if (b.running && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            if (Time.deltaTime > 0)
            {
                CallAll("FixedUpdate");
            }
            CallAll("Update");
            RunInvokes();
            CallAll("LateUpdate");
            DestroyDue();
        }

        // Forgets every object at once, without calling their methods; for tests.
        public static void Reset()
        {
            gameObjects.ForEach(go => go.destroyed = true);
            components.ForEach(c => c.destroyed = true);
            gameObjects.Clear();
            components.Clear();
            invokes.Clear();
            destroys.Clear();
            SceneManager.Clear();
            Time.now = 0;
            Time.frameCount = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
        }

        internal static void QueueInvoke(MonoBehaviour target, string method, float delay) => invokes.Add(new PendingInvoke(target, method, Time.now + delay));

        internal static void QueueDestroy(Object target, float delay) => destroys.Add(new PendingDestroy(target, Time.now + delay));

        // Brings every behaviour of the object and of its children to the state their activity
        // asks for: Awake once active, then OnEnable; OnDisable when leaving.
        internal static void Refresh(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray())
            {
                Sync(b);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Refresh(child.gameObject);
            }
        }

        internal static void Sync(Behaviour b)
        {
            if (!b.destroyed && !b.awoken && b.gameObject.activeInHierarchy)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            bool shouldRun = !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
            if (shouldRun && !b.running)
            {
                b.running = true;
                Call(b, "OnEnable");
            }
            else if (!shouldRun && b.running)
            {
                b.running = false;
                Call(b, "OnDisable");
            }
        }

        // As in Unity, an exception thrown by the script is logged and the caller goes on.
        internal static void Call(Component target, string name)
        {
            Call(target, FindMethod(target.GetType(), name));
        }

        private static void Call(Component target, MethodInfo method)
        {
            try
            {
                method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // A parameterless method of that name on the runtime type or a base class, any visibility.
        private static MethodInfo FindMethod(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(type, name)] = found;
            }
            return found;
        }

        private static Behaviour[] Live() => components.OfType<Behaviour>().ToArray();

        private static void CallAll(string name)
        {
            foreach (Behaviour b in Live())
            {
                if (b.running && b.started && !b.destroyed)
                {
                    Call(b, name);
                }
            }
        }

        private static void RunInvokes()
        {
            foreach (PendingInvoke invoke in invokes.Where(i => i.due <= Time.now).OrderBy(i => i.due).ToList())
            {
                invokes.Remove(invoke);
                if (invoke.target == null)
                {
                    continue;
                }
                MethodInfo method = FindMethod(invoke.target.GetType(), invoke.method);
                if (method == null)
                {
                    Debug.LogError("Trying to Invoke method: " + invoke.target.GetType().Name + "." + invoke.method + " couldn't be called.");
                    continue;
                }
                Call(invoke.target, method);
            }
        }

        // Destroys whose time has come, including those asked for by OnDestroy on the way.
        private static void DestroyDue()
        {
            PendingDestroy next;
            while ((next = destroys.FirstOrDefault(d => d.due <= Time.now)) != null)
            {
                destroys.Remove(next);
                DestroyNow(next.target);
            }
        }

        internal static void DestroyNow(Object target)
        {
            if (target.destroyed)
            {
                return;
            }
            if (target is GameObject go)
            {
                DestroyHierarchy(go);
            }
            else if (target is Component c && !(c is Transform))
            {
                if (c is Behaviour b)
                {
                    Finish(b);
                }
                c.gameObject.components.Remove(c);
                components.Remove(c);
                c.destroyed = true;
            }
            else if (!(target is Component))
            {
                target.destroyed = true;
            }
        }

        // OnDisable on the whole hierarchy, then OnDestroy, then it is detached and gone.
        private static void DestroyHierarchy(GameObject root)
        {
            List<Behaviour> behaviours = root.GetComponentsInChildren<Behaviour>(true).ToList();
            foreach (Behaviour b in behaviours.Where(b => b.running))
            {
                b.running = false;
                Call(b, "OnDisable");
            }
            behaviours.ForEach(Finish);
            root.transform.parentTransform?.children.Remove(root.transform);
            root.transform.parentTransform = null;
            foreach (GameObject go in root.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToList())
            {
                foreach (Component c in go.components)
                {
                    components.Remove(c);
                    c.destroyed = true;
                }
                gameObjects.Remove(go);
                go.destroyed = true;
            }
        }

        // OnDisable if still enabled, then OnDestroy if the behaviour ever woke.
        private static void Finish(Behaviour b)
        {
            if (b.running)
            {
                b.running = false;
                Call(b, "OnDisable");
            }
            if (b.awoken)
            {
                Call(b, "OnDestroy");
            }
        }
    }

    public static class Time
    {
        internal static double now;

        public static float time => (float)now;

        public static int frameCount { get; internal set; }

        public static float deltaTime { get; internal set; }

        public static float timeScale { get; set; } = 1f;
    }
}
