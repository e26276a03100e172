// Stand-in for the Unity engine (no rendering, physics or sound): PlayerPrefs in memory,
// Application, Debug and LayerMask.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        // Every saved key and its value, for a host to show (not a Unity member).
        public static IReadOnlyDictionary<string, object> saved => values;

        // A key read as another type than it was written gives the default, as in Unity.
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();
    }

    public enum SystemLanguage
    {
        English = 10,
        Russian = 30,
        Unknown = 42
    }

    public static class Application
    {
        // Unity reads the device language; a host may set it.
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        // Every address passed to OpenURL, in order (no browser here).
        public static readonly List<string> openedURLs = new List<string>();

        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static void OpenURL(string url) => openedURLs.Add(url);
    }

    public static class Debug
    {
        // Every error and exception logged, in order, for a host to show.
        public static readonly List<string> logged = new List<string>();

        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => logged.Add(message.ToString());

        public static void LogException(Exception exception) => logged.Add(exception.GetType().Name + ": " + exception.Message);
    }

    public struct LayerMask
    {
        // The project's layers: Unity's built-in ones and the two body layers.
        private static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
            { "L_Body", 8 }, { "R_Body", 9 }
        };

        public static int NameToLayer(string layerName) => layers.TryGetValue(layerName, out int layer) ? layer : -1;

        public static string LayerToName(int layer) => layers.FirstOrDefault(pair => pair.Value == layer).Key ?? string.Empty;
    }
}
