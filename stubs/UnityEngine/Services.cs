// Stand-in for the Unity engine: Time, Application, Screen, Debug, PlayerPrefs and the attributes
// the scripts carry, written from the game's calls to them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    /// <summary>Game time advances by EngineHost.Frame, scaled by timeScale.</summary>
    public static class Time
    {
        public static float time { get { return (float)EngineHost.now; } }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
    }

    public static class Application
    {
        /// <summary>Index of the scene loaded last, in the order EngineHost.AddScene was called.</summary>
        public static int loadedLevel { get { return EngineHost.loadedLevel; } }

        /// <summary>Loaded at the end of the frame.</summary>
        public static void LoadLevel(string name)
        {
            int index = EngineHost.SceneIndex(name);
            if (index < 0) Debug.LogError("Level '" + name + "' couldn't be loaded: it was not added.");
            else EngineHost.pendingLoad = index;
        }

        public static void LoadLevel(int index)
        {
            EngineHost.pendingLoad = index;
        }

        public static void LoadLevelAsync(string name)
        {
            LoadLevel(name);
        }

        /// <summary>No browser opens: the address is printed and kept in EngineHost.OpenedURL.</summary>
        public static void OpenURL(string url)
        {
            EngineHost.OpenedURL = url;
            Console.WriteLine("Opened URL: " + url);
        }
    }

    public static class Screen
    {
        public static int width { get { return 800; } }
        public static int height { get { return 480; } }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }
    }

    /// <summary>Kept in the JSON file EngineHost.PlayerPrefsPath, read when first needed; Save
    /// writes it.</summary>
    public static class PlayerPrefs
    {
        internal class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static readonly JsonSerializerOptions options = new JsonSerializerOptions { NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };
        internal static Store store;

        static Store Data {
            get {
                if (store == null) {
                    string path = EngineHost.PlayerPrefsPath;
                    store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path), options) : new Store();
                }
                return store;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Data.Ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Data.Floats.TryGetValue(key, out float value) ? value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Data.Strings.TryGetValue(key, out string value) ? value : defaultValue;
        }

        /// <summary>A key holds one kind of value: setting it drops a value of another kind.</summary>
        public static void SetInt(string key, int value)
        {
            Forget(key);
            Data.Ints[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            Forget(key);
            Data.Floats[key] = value;
        }

        public static void SetString(string key, string value)
        {
            Forget(key);
            Data.Strings[key] = value;
        }

        public static void Save()
        {
            File.WriteAllText(EngineHost.PlayerPrefsPath, JsonSerializer.Serialize(Data, options));
        }

        static void Forget(string key)
        {
            Data.Ints.Remove(key);
            Data.Floats.Remove(key);
            Data.Strings.Remove(key);
        }
    }

    /// <summary>A non-public field with it is copied by Instantiate.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    /// <summary>Does nothing here.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    /// <summary>Does nothing here.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    /// <summary>Does nothing here.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }

    /// <summary>Does nothing here.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}
