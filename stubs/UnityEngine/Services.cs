// Stand-in for the Unity engine: Time, Input, Debug, Application, PlayerPrefs (kept in a JSON file),
// Resources (what the host registered), the script attributes and UnityEngine.SceneManagement.
// Own code, written from the game's callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;

        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Fixed at 0.02 with no setter, where Unity lets scripts change fixedDeltaTime.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float time { get { return (float)now; } }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        None,
        Backspace,
        Return,
        Escape,
        Space,
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("error: " + message);
        }

        public static void LogException(Exception exception)
        {
            LogError(exception);
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            EngineHost.QuitRequested = true;
        }
    }

    /// <summary>
    /// Saved values, kept between runs in a JSON file: the path in PLAYERPREFS_PATH, else PlayerPrefs.json
    /// in the working folder. Every change is written at once.
    /// </summary>
    public static class PlayerPrefs
    {
        static string path;
        static Dictionary<string, object> values;

        /// <summary>The file the values are kept in; setting it loads that file.</summary>
        public static string Path
        {
            get { return path ?? (path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "PlayerPrefs.json"); }
            set { path = value; values = null; }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(Path))
                {
                    foreach (var pair in JsonNode.Parse(File.ReadAllText(Path)).AsObject())
                    {
                        var value = pair.Value.AsValue();
                        // Numbers are read back as int, and there are no float prefs here, unlike
                        // Unity's SetFloat and GetFloat.
                        values[pair.Key] = value.GetValueKind() == JsonValueKind.Number ? (object)value.GetValue<int>() : value.GetValue<string>();
                    }
                }
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            var json = new JsonObject();
            foreach (var pair in values)
                json[pair.Key] = pair.Value is int i ? JsonValue.Create(i) : JsonValue.Create((string)pair.Value);
            var options = new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            File.WriteAllText(Path, json.ToJsonString(options));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>The asset the host registered under path, or null.</summary>
        public static Object Load(string path)
        {
            return assets.TryGetValue(path, out var asset) ? asset : null;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// No members here, so no scene can be loaded or queried, unlike Unity's SceneManager.
    /// </summary>
    public static class SceneManager
    {
    }
}
