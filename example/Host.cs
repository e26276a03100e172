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

    // What only a payment or its check calls, so no typed line does: the grants that
    // Purchase.ProcessPurchase hands a paid product to, and the roulette that BuyBonusChest,
    // FreeLootBox and OpenLootBox start after taking coins, the free box or a purchase.
    private static readonly string[] Refused = { "ShopManager.BuyHero", "ShopManager.BuyGold", "ShopManager.BuyNoADs", "ShopManager.BuyAllChars",
        "ShopManager.BuyLadiesPack", "ShopManager.BuySpec", "ShopManager.BuyStarterPack", "ShopManager.OpenLootBox", "RouletteController.RouletteStart" };

    // The kinds of value that show prints, beside numbers, bools and enums.
    private static readonly Type[] Shown = { typeof(string), typeof(Vector2), typeof(Vector3), typeof(Color), typeof(Sprite), typeof(Material) };

    // The key under which a snapshot keeps the saved values.
    private static readonly object Saved = new object();

    // The scene as Scenes built it, taken just before its root was activated.
    private static Dictionary<object, Dictionary<string, string>> built;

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
    /// Runs one typed line and returns the report: after each frame the objects, saved values and
    /// opened addresses are compared with the frame before (with a scene load, with the scene as
    /// Scenes built it), changes after the first frame stamped with their time within the line.
    /// </summary>
    public static string Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return string.Empty;
        }
        if (words[0] == "show")
        {
            try
            {
                return Show(line.Trim().Substring(4).Trim());
            }
            catch (ArgumentException e)
            {
                return "error: " + e.Message + Environment.NewLine;
            }
        }
        Dictionary<object, Dictionary<string, string>> before = Snapshot();
        int opened = Application.openedURLs.Count;
        bool loaded = false;
        built = null;
        Debug.logged.Clear();
        StringBuilder report = new StringBuilder();
        StringBuilder changes = new StringBuilder();
        try
        {
            Do(words);
            float first = 0;
            float seconds = words[0] == "wait" ? Parse(words[1]) : SettleTime;
            for (float time = 0; time < seconds; time += FrameTime)
            {
                string scene = SceneManager.GetActiveScene().name;
                Engine.Tick(FrameTime);
                first = time == 0 ? Time.time : first;
                string stamp = time == 0 ? string.Empty : " (" + (Time.time - first).ToString("0.00", CultureInfo.InvariantCulture) + "s)";
                if (built != null)
                {
                    // What was not in the old scene's root (saved values, objects kept across
                    // loads) is still compared with the frame before.
                    foreach (KeyValuePair<object, Dictionary<string, string>> pair in before.Where(p => p.Key == Saved || p.Value["path"].Split('/')[0] != scene))
                    {
                        built.TryAdd(pair.Key, pair.Value);
                    }
                    before = built;
                    built = null;
                    loaded = true;
                }
                Dictionary<object, Dictionary<string, string>> after = Snapshot();
                Compare(before, after, stamp, changes);
                before = after;
                for (; opened < Application.openedURLs.Count; opened++)
                {
                    changes.AppendLine("  opened " + Application.openedURLs[opened] + stamp);
                }
            }
        }
        catch (Exception e)
        {
            report.AppendLine("error: " + (e.InnerException ?? e).Message);
        }

        string newScene = SceneManager.GetActiveScene().name;
        report.AppendLine("scene " + newScene + ", money " + Saver.money);
        if (loaded)
        {
            report.Append(Scenes.IsBuilt(newScene) ? ListComponents() : "  (" + newScene + " requested; not part of these sources)\n");
        }
        report.Append(changes);
        foreach (string error in Debug.logged.Distinct())
        {
            report.AppendLine("  logged: " + error);
        }
        return report.ToString();
    }

    /// <summary>
    /// Called by Scenes with a new scene built, just before its root is activated.
    /// </summary>
    public static void SceneBuilt(GameObject root)
    {
        built = Snapshot();
        built.Remove(Saved);
        if (root != null)
        {
            built[root]["on"] = bool.TrueString;
        }
    }

    /// <summary>
    /// What each live object shows (by object), and the saved values (under Saved).
    /// </summary>
    private static Dictionary<object, Dictionary<string, string>> Snapshot()
    {
        Dictionary<object, Dictionary<string, string>> snapshot = new Dictionary<object, Dictionary<string, string>>(ReferenceEqualityComparer.Instance);
        foreach (Transform transform in Object.FindObjectsOfType(typeof(Transform), true).Cast<Transform>().Where(t => !InPrefabs(t)))
        {
            GameObject gameObject = transform.gameObject;
            Dictionary<string, string> state = new Dictionary<string, string>
            {
                { "path", Path(transform) }, { "on", gameObject.activeSelf.ToString() }, { "layer", LayerMask.LayerToName(gameObject.layer) },
                { "position", transform.localPosition.ToString() }
            };
            foreach (Component component in gameObject.GetComponents<Component>())
            {
                string type = component.GetType().Name;
                if (component is Behaviour behaviour)
                {
                    state["enabled " + type] = behaviour.enabled.ToString();
                }
                if (component is Renderer renderer)
                {
                    state["enabled " + type] = renderer.enabled.ToString();
                    state["material"] = Describe(renderer.material, false);
                }
                if (component is Graphic graphic)
                {
                    state["colour"] = graphic.color.ToString();
                }
                if (component is Text text)
                {
                    state["text"] = text.text;
                }
                if (component is Image image)
                {
                    state["sprite"] = Describe(image.sprite, false);
                }
                if (component is SpriteRenderer spriteRenderer)
                {
                    state["sprite"] = Describe(spriteRenderer.sprite, false);
                    state["colour"] = spriteRenderer.color.ToString();
                }
                if (component is Rigidbody2D body)
                {
                    state["body"] = body.bodyType.ToString();
                }
                if (component is DragonBones.UnityArmatureComponent armature)
                {
                    state["animation"] = armature.animation.lastAnimationName;
                }
            }
            snapshot[gameObject] = state;
        }
        snapshot[Saved] = PlayerPrefs.saved.ToDictionary(p => p.Key, p => Convert.ToString(p.Value, CultureInfo.InvariantCulture));
        return snapshot;
    }

    /// <summary>
    /// One line a changed value; made and destroyed objects by path, the top of each hierarchy
    /// only, many of one path counted on one line.
    /// </summary>
    private static void Compare(Dictionary<object, Dictionary<string, string>> before, Dictionary<object, Dictionary<string, string>> after, string stamp, StringBuilder changes)
    {
        foreach (KeyValuePair<object, Dictionary<string, string>> pair in after.Where(p => before.ContainsKey(p.Key)))
        {
            Dictionary<string, string> old = before[pair.Key];
            foreach (string key in pair.Value.Keys.Union(old.Keys).Where(k => k != "path"))
            {
                string was = old.GetValueOrDefault(key);
                string now = pair.Value.GetValueOrDefault(key) ?? "(gone)";
                if (was != now && (was != null || now.Length > 0))
                {
                    changes.AppendLine(Line(pair.Key, pair.Value, key, now) + stamp);
                }
            }
        }
        Count("made", after.Where(p => !before.ContainsKey(p.Key)).Select(p => p.Value).ToList(), stamp, changes);
        Count("destroyed", before.Where(p => !after.ContainsKey(p.Key)).Select(p => p.Value).ToList(), stamp, changes);
    }

    private static string Line(object owner, Dictionary<string, string> state, string key, string value)
    {
        if (owner == Saved)
        {
            return "  saved " + key + " " + value;
        }
        if (key == "on")
        {
            return (value == bool.TrueString ? "  on:  " : "  off: ") + state["path"];
        }
        return "  " + key + " " + state["path"] + ": " + value;
    }

    private static void Count(string what, List<Dictionary<string, string>> states, string stamp, StringBuilder changes)
    {
        HashSet<string> paths = new HashSet<string>(states.Select(s => s["path"]));
        foreach (IGrouping<string, string> group in states.Select(s => s["path"]).Where(p => !p.Contains('/') || !paths.Contains(p.Substring(0, p.LastIndexOf('/')))).GroupBy(p => p))
        {
            changes.AppendLine("  " + what + ": " + group.Key + (group.Count() > 1 ? " x" + group.Count() : string.Empty) + stamp);
        }
    }

    /// <summary>
    /// Each live object at that path (clones share one): activity, rotation, layer, children, and each
    /// component's public numbers, bools, texts, enums, vectors, colours, sprites and materials.
    /// </summary>
    private static string Show(string path)
    {
        StringBuilder report = new StringBuilder();
        foreach (Transform transform in Named(path))
        {
            report.AppendLine(path + (transform.gameObject.activeSelf ? " on" : " off") + ", rotation " + transform.rotation.eulerAngles + ", layer " + LayerMask.LayerToName(transform.gameObject.layer)
                + ", children: " + string.Join(", ", transform.Cast<Transform>().Select(c => c.name)));
            foreach (Component component in transform.gameObject.GetComponents<Component>())
            {
                report.Append("  " + component.GetType().Name);
                foreach (MemberInfo member in component.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public).Where(m => m.Name != "name"))
                {
                    PropertyInfo property = member as PropertyInfo;
                    Type type = property?.PropertyType ?? (member as FieldInfo)?.FieldType;
                    if (type != null && (type.IsPrimitive || type.IsEnum || Shown.Contains(type)) && (property == null || property.CanRead && property.GetIndexParameters().Length == 0))
                    {
                        object value = property != null ? property.GetValue(component) : ((FieldInfo)member).GetValue(component);
                        report.Append(", " + member.Name + " " + Describe(value, true));
                    }
                }
                report.AppendLine();
            }
        }
        return report.ToString();
    }

    /// <summary>
    /// An asset by name ("none" when there is none), a material with the values set on it.
    /// </summary>
    private static string Describe(object value, bool values)
    {
        if (value == null)
        {
            return "none";
        }
        if (value is Object asset)
        {
            string floats = values && value is Material material ? string.Concat(material.floats.Select(p => " " + p.Key + "=" + p.Value.ToString(CultureInfo.InvariantCulture))) : string.Empty;
            return asset ? asset.name + floats : "none";
        }
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The live objects at that path (clones of one prefab share one).
    /// </summary>
    private static List<Transform> Named(string path)
    {
        List<Transform> found = Object.FindObjectsOfType(typeof(Transform), true).Cast<Transform>().Where(t => Path(t) == path).ToList();
        if (found.Count == 0)
        {
            throw new ArgumentException("no object " + path);
        }
        return found;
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
        string name = target.GetType().Name + "." + words[1];
        if (Refused.Contains(name))
        {
            throw new InvalidOperationException(name + " is refused: only a payment or its check calls it, and the store here answers unpaid");
        }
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
                args[i] = Argument(words[i + 2], parameters[i].ParameterType);
            }
            else
            {
                args[i] = parameters[i].DefaultValue;
            }
        }
        method.Invoke(target, args);
    }

    /// <summary>
    /// An object path for a Transform or GameObject; a number, bool or text as it reads.
    /// </summary>
    private static object Argument(string word, Type type)
    {
        if (type == typeof(Transform) || type == typeof(GameObject))
        {
            Transform transform = Named(word)[0];
            return type == typeof(Transform) ? transform : transform.gameObject;
        }
        return Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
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
}
