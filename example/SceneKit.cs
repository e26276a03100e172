using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds scene objects the way a saved Unity scene holds them: objects under an inactive root,
/// inspector values set, then the root is activated.
/// </summary>
public static class SceneKit
{
    public static GameObject Child(string name, Transform parent, bool active = true)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent, false);
        gameObject.SetActive(active);
        return gameObject;
    }

    public static T Add<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return (T)Make(typeof(T), name, parent, active);
    }

    public static Component Make(Type type, string name, Transform parent, bool active = true)
    {
        GameObject gameObject = Child(name, parent, active);
        if (type == typeof(Transform))
        {
            return gameObject.transform;
        }
        return gameObject.AddComponent(type);
    }

    /// <summary>
    /// A field that is not a serialized field of the script is set by name.
    /// </summary>
    public static void Set(object target, string field, object value)
    {
        FieldInfo info = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        info.SetValue(target, value);
    }

    public static T Get<T>(object target, string field)
    {
        FieldInfo info = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        return (T)info.GetValue(target);
    }

    /// <summary>
    /// Fills every empty serialized field with a plain new object under the component: a child
    /// object for GameObject and component fields, a blank asset for sprites, materials and clips,
    /// empty arrays and lists. A game script made for a field is filled too, but its own fields of
    /// game scripts are left for the builder.
    /// </summary>
    public static T Fill<T>(T component, bool nested = false) where T : Component
    {
        foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField), false);
            if (!serialized || field.DeclaringType.Namespace != null || field.GetValue(component) != null)
            {
                continue;
            }
            Type type = field.FieldType;
            if (type == typeof(GameObject))
            {
                field.SetValue(component, Child(field.Name, component.transform));
            }
            else if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !(nested && type.Namespace == null))
            {
                Component value = Make(type, field.Name, component.transform);
                if (type.Namespace == null)
                {
                    Fill(value, true);
                }
                field.SetValue(component, value);
            }
            else if (type == typeof(Sprite) || type == typeof(Material) || type == typeof(AudioClip))
            {
                UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(type, true);
                asset.name = field.Name;
                field.SetValue(component, asset);
            }
            else if (type.IsArray)
            {
                field.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
            }
            else if (typeof(IList).IsAssignableFrom(type))
            {
                field.SetValue(component, Activator.CreateInstance(type));
            }
            else if (type == typeof(string))
            {
                field.SetValue(component, string.Empty);
            }
        }
        return component;
    }

    public static List<T> Many<T>(string name, int count, Transform parent, bool active = true) where T : Component
    {
        List<T> list = new List<T>();
        for (int i = 0; i < count; i++)
        {
            list.Add(Add<T>(name + i, parent, active));
        }
        return list;
    }

    public static List<GameObject> Objects(string name, int count, Transform parent, bool active = true)
    {
        List<GameObject> list = new List<GameObject>();
        for (int i = 0; i < count; i++)
        {
            list.Add(Child(name + i, parent, active));
        }
        return list;
    }

    public static T Asset<T>(string name) where T : UnityEngine.Object, new()
    {
        T asset = new T();
        asset.name = name;
        return asset;
    }
}
