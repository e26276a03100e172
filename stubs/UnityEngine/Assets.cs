// Stand-in for the Unity engine (no rendering, physics or sound): assets, Resources.Load from
// JSON files, and AssetBundles that are text files naming their assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only the constructor runs here; Unity's CreateInstance also calls the new object's Awake
        /// and OnEnable, which this one never does.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    public class TextAsset : Object
    {
        public TextAsset() : this(string.Empty)
        {
        }

        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Material : Object
    {
        // The values set on it, for a host to show (not a Unity member).
        public readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) => floats[name] = value;

        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0f;
    }

    public static class Resources
    {
        // Resources/<path>.json beside the program, filled into a new asset's public fields.
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file))
            {
                return null;
            }
            string json = File.ReadAllText(file);
            T asset;
            if (typeof(T) == typeof(TextAsset))
            {
                asset = (T)(Object)new TextAsset(json);
            }
            else
            {
                asset = (T)Activator.CreateInstance(typeof(T), true);
                using (JsonDocument document = JsonDocument.Parse(json))
                {
                    Fill(asset, document.RootElement);
                }
            }
            asset.name = Path.GetFileName(path);
            return asset;
        }

        private static void Fill(object target, JsonElement json)
        {
            for (Type type = target.GetType(); type != null && type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (Object.IsSerialized(field) && json.TryGetProperty(field.Name, out JsonElement value))
                    {
                        field.SetValue(target, Read(value, field.FieldType));
                    }
                }
            }
        }

        private static object Read(JsonElement json, Type type)
        {
            if (json.ValueKind == JsonValueKind.Null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type == typeof(TextAsset))
            {
                // The field takes the JSON value's text (a string's own text).
                return new TextAsset(json.ValueKind == JsonValueKind.String ? json.GetString() : json.GetRawText());
            }
            if (type == typeof(string))
            {
                return json.GetString();
            }
            if (type.IsEnum)
            {
                return json.ValueKind == JsonValueKind.String ? Enum.Parse(type, json.GetString()) : Enum.ToObject(type, json.GetInt32());
            }
            if (type.IsPrimitive)
            {
                return type == typeof(bool) ? json.GetBoolean() : Convert.ChangeType(json.GetDouble(), type);
            }
            if (type.IsArray)
            {
                Type itemType = type.GetElementType();
                List<JsonElement> items = json.EnumerateArray().ToList();
                Array array = Array.CreateInstance(itemType, items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(Read(items[i], itemType), i);
                }
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in json.EnumerateArray())
                {
                    list.Add(Read(item, type.GetGenericArguments()[0]));
                }
                return list;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                // A field that refers to another engine object is left null here, whereas an asset
                // loaded by Unity keeps its references to other assets.
                return null;
            }
            object value = Activator.CreateInstance(type, true);
            Fill(value, json);
            return value;
        }
    }

    public class AssetBundle : Object
    {
        private HashSet<string> assetNames;
        private readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        // A placeholder bundle: a text file with one asset path a line.
        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            AssetBundle bundle = new AssetBundle();
            bundle.name = Path.GetFileName(path);
            bundle.assetNames = new HashSet<string>(File.ReadAllLines(path).Select(line => line.Trim()).Where(line => line.Length > 0));
            return bundle;
        }

        // A blank asset of that name, the same one each time; null when the bundle lacks it.
        public T LoadAsset<T>(string name) where T : Object
        {
            if (!assetNames.Contains(name))
            {
                return null;
            }
            if (!loaded.TryGetValue((name, typeof(T)), out Object asset))
            {
                asset = (Object)Activator.CreateInstance(typeof(T), true);
                asset.name = name;
                loaded[(name, typeof(T))] = asset;
            }
            return (T)asset;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (Object asset in loaded.Values)
                {
                    Object.Destroy(asset);
                }
            }
            loaded.Clear();
            destroyed = true;
        }
    }
}
