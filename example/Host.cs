using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Does Unity's part for the scripts: loads a scene, runs the frames and turns typed lines into
/// button clicks and drags. After each line it reports what changed.
/// </summary>
public static class Host
{
    public const float FrameTime = 0.02f;
    public const float SettleTime = 5f;

    public static void Start(string scene)
    {
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Frames(FrameTime);
    }

    public static void Frames(float seconds)
    {
        for (float time = 0; time < seconds; time += FrameTime)
        {
            Engine.Tick(FrameTime);
        }
    }

    /// <summary>
    /// Live components of a game script, in creation order; prefabs are not in the scene.
    /// </summary>
    public static List<Component> Components(Type type)
    {
        return Object.FindObjectsOfType(type, true).Cast<Component>().Where(c => !InPrefabs(c.transform)).ToList();
    }

    public static T Find<T>(int n = 0) where T : Component
    {
        return (T)Components(typeof(T))[n];
    }

    private static bool InPrefabs(Transform transform)
    {
        for (Transform t = transform; t != null; t = t.parent)
        {
            if (t.name == "Prefabs")
            {
                return true;
            }
        }
        return false;
    }

    public static string ListComponents()
    {
        StringBuilder list = new StringBuilder();
        foreach (Type type in typeof(Saver).Assembly.GetTypes().Where(t => t.Namespace == null && typeof(MonoBehaviour).IsAssignableFrom(t)).OrderBy(t => t.Name))
        {
            List<Component> components = Components(type);
            for (int i = 0; i < components.Count; i++)
            {
                list.AppendLine("  " + type.Name + "#" + i + " (" + Path(components[i].transform) + ")");
            }
        }
        return list.ToString();
    }

    public static string Path(Transform transform)
    {
        return transform.parent == null ? transform.name : Path(transform.parent) + "/" + transform.name;
    }

    /// <summary>
    /// Runs one typed line and returns the report.
    /// </summary>
    public static string Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return string.Empty;
        }
        string scene = SceneManager.GetActiveScene().name;
        Dictionary<GameObject, bool> active = ActiveStates();
        Dictionary<Text, string> texts = Texts();
        StringBuilder report = new StringBuilder();
        try
        {
            Do(words);
            Frames(words[0] == "wait" ? Parse(words[1]) : SettleTime);
        }
        catch (Exception e)
        {
            report.AppendLine("error: " + (e.InnerException ?? e).Message);
        }

        string newScene = SceneManager.GetActiveScene().name;
        report.AppendLine("scene " + newScene + ", money " + Saver.money);
        if (newScene != scene || active.Keys.All(o => o == null))
        {
            report.Append(Scenes.IsBuilt(newScene) ? ListComponents() : "  (" + newScene + " requested; not part of these sources)\n");
            return report.ToString();
        }
        foreach (KeyValuePair<GameObject, bool> pair in active.Where(p => p.Key != null && p.Key.activeSelf != p.Value))
        {
            report.AppendLine((pair.Key.activeSelf ? "  on:  " : "  off: ") + Path(pair.Key.transform));
        }
        foreach (KeyValuePair<Text, string> pair in Texts())
        {
            string old;
            if (texts.TryGetValue(pair.Key, out old) ? old != pair.Value : !string.IsNullOrEmpty(pair.Value))
            {
                report.AppendLine("  text " + Path(pair.Key.transform) + ": " + pair.Value);
            }
        }
        return report.ToString();
    }

    private static void Do(string[] words)
    {
        switch (words[0])
        {
            case "load":
                SceneManager.LoadScene(words[1]);
                return;
            case "wait":
                return;
            case "fight":
                Saver.winFailStatus = (WinFailStatus)Enum.Parse(typeof(WinFailStatus), words[1]);
                if (words.Length > 2)
                {
                    Saver.DummiesDestroyed = int.Parse(words[2]);
                }
                SceneManager.LoadScene("MainMenu");
                return;
            case "drag":
                Drag(Target(words[1]).gameObject, Parse(words[2]));
                return;
        }
        Component target = Target(words[0]);
        MethodInfo method = target.GetType().GetMethod(words[1], BindingFlags.Instance | BindingFlags.Public);
        if (method == null)
        {
            throw new ArgumentException("no public method " + words[1] + " on " + target.GetType().Name);
        }
        ParameterInfo[] parameters = method.GetParameters();
        object[] args = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; i++)
        {
            if (words.Length > i + 2)
            {
                args[i] = parameters[i].ParameterType == typeof(int) ? int.Parse(words[i + 2]) : (object)words[i + 2];
            }
            else
            {
                args[i] = parameters[i].DefaultValue;
            }
        }
        method.Invoke(target, args);
    }

    /// <summary>
    /// "Type" or "Type#n": the n-th live component of that game script.
    /// </summary>
    private static Component Target(string word)
    {
        string[] parts = word.Split('#');
        Type type = typeof(Saver).Assembly.GetType(parts[0]);
        if (type == null)
        {
            throw new ArgumentException("no script " + parts[0]);
        }
        List<Component> components = Components(type);
        int n = parts.Length > 1 ? int.Parse(parts[1]) : 0;
        if (n >= components.Count)
        {
            throw new ArgumentException("no " + word + " in this scene");
        }
        return components[n];
    }

    /// <summary>
    /// Begin, drag and end events to every drag handler on the object, a frame apart.
    /// </summary>
    public static void Drag(GameObject target, float dx)
    {
        PointerEventData eventData = new PointerEventData(null);
        eventData.delta = new Vector2(dx, 0);
        foreach (IBeginDragHandler handler in target.GetComponents<IBeginDragHandler>())
        {
            handler.OnBeginDrag(eventData);
        }
        Engine.Tick(FrameTime);
        foreach (IDragHandler handler in target.GetComponents<IDragHandler>())
        {
            handler.OnDrag(eventData);
        }
        Engine.Tick(FrameTime);
        foreach (IEndDragHandler handler in target.GetComponents<IEndDragHandler>())
        {
            handler.OnEndDrag(eventData);
        }
    }

    private static float Parse(string number)
    {
        return float.Parse(number, CultureInfo.InvariantCulture);
    }

    private static Dictionary<GameObject, bool> ActiveStates()
    {
        return Object.FindObjectsOfType(typeof(Transform), true).Cast<Transform>().Where(t => !InPrefabs(t))
            .ToDictionary(t => t.gameObject, t => t.gameObject.activeSelf);
    }

    private static Dictionary<Text, string> Texts()
    {
        return Object.FindObjectsOfType(typeof(Text), true).Cast<Text>().Where(t => !InPrefabs(t.transform))
            .ToDictionary(t => t, t => t.text);
    }
}
