// Stand-in for Unity's engine services (UnityEngine): Time, Input, Screen, Application, PlayerPrefs, Resources,
// Debug, Random, GUI, Gizmos and the script attributes.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Read-only 0.02 here; Unity's fixedDeltaTime can be set.
        /// </summary>
        public static float fixedDeltaTime { get; } = 0.02f;
        public static int frameCount { get; internal set; }
        /// <summary>
        /// Always 1 and read-only in this stub, while Unity lets scripts set timeScale.
        /// </summary>
        public static float timeScale { get; } = 1f;
    }

    public enum KeyCode { Space, Escape, A, B }

    public static class Input
    {
        static bool _held, _down, _up;
        static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; } = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        public static bool GetMouseButton(int button) { return button == 0 && _held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && _down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && _up; }
        public static bool GetKeyDown(KeyCode key) { return _keys.Contains(key); }

        internal static void Press(Vector2 at) { mousePosition = at; _held = _down = true; }
        internal static void Move(Vector2 at) { mousePosition = at; }
        internal static void Release(Vector2 at) { mousePosition = at; _held = false; _up = true; }
        internal static void KeyDown(KeyCode key) { _keys.Add(key); }
        internal static void EndFrame() { _down = _up = false; _keys.Clear(); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 here, unlike Unity, which reports the actual screen size.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>The folder named by PERSISTENT_DATA_PATH, else "persistent" under the current folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Path.GetFullPath(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? "persistent");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static int loadedLevel { get { return Engine.LoadedLevel; } }
        /// <summary>
        /// Always reachable here, unlike Unity, which reports the device's real connection.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        /// <summary>The scene loads at the end of the frame.</summary>
        public static void LoadLevel(string name) { Engine.RequestLoad(Engine.SceneIndex(name)); }
        public static void LoadLevel(int index) { Engine.RequestLoad(index); }
        /// <summary>
        /// Only prints the address here; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("Application.OpenURL: " + url); }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Engine.QuitRequested = true;
        }
    }

    /// <summary>Kept in PlayerPrefs.json in the persistent data folder.</summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static Store _store;
        static string _path;

        static Store Data
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (_store == null || path != _path)
                {
                    _path = path;
                    _store = File.Exists(path) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(path)) : new Store();
                }
                return _store;
            }
        }

        static void Set<T>(Dictionary<string, T> into, string key, T value)
        {
            DeleteKey(key);
            into[key] = value;
            // The file is rewritten on every Set here, while Unity writes PlayerPrefs to disk on
            // Save or on quit.
            File.WriteAllText(_path, JsonConvert.SerializeObject(_store));
        }

        static T Get<T>(Dictionary<string, T> from, string key, T fallback)
        {
            T value;
            return from.TryGetValue(key, out value) ? value : fallback;
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(Data.ints, key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(Data.floats, key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(Data.strings, key, defaultValue); }
        public static void SetInt(string key, int value) { Set(Data.ints, key, value); }
        public static void SetFloat(string key, float value) { Set(Data.floats, key, value); }
        public static void SetString(string key, string value) { Set(Data.strings, key, value); }

        public static bool HasKey(string key)
        {
            return Data.ints.ContainsKey(key) || _store.floats.ContainsKey(key) || _store.strings.ContainsKey(key);
        }

        static void DeleteKey(string key)
        {
            Data.ints.Remove(key);
            _store.floats.Remove(key);
            _store.strings.Remove(key);
        }
    }

    /// <summary>Objects the host registered by name; an unregistered AudioClip or Sprite is a blank placeholder.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            Object found = Engine.Resource(path);
            // Unity returns null for a path with nothing behind it.
            if (found == null && (typeof(T) == typeof(AudioClip) || typeof(T) == typeof(Sprite)))
            {
                found = typeof(T) == typeof(AudioClip) ? (Object)new AudioClip(path, 0.3f) : new Sprite(path, new Vector2(1f, 1f));
                Engine.AddResource(path, found);
            }
            return found as T;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        internal static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    /// <summary>Seeded like Unity's: the same seed gives the same sequence.</summary>
    public static class Random
    {
        static int _seed = Environment.TickCount;
        static System.Random _rng = new System.Random(_seed);

        public static int seed
        {
            get { return _seed; }
            set { _seed = value; _rng = new System.Random(value); }
        }

        /// <summary>max is exclusive.</summary>
        public static int Range(int min, int max) { return max <= min ? min : _rng.Next(min, max); }
        /// <summary>
        /// NextDouble stays below 1, so max is never returned here, while Unity's float Range
        /// includes max.
        /// </summary>
        public static float Range(float min, float max) { return min + (max - min) * (float)_rng.NextDouble(); }

        public static Vector2 insideUnitCircle
        {
            get
            {
                while (true)
                {
                    var v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                    if (v.x * v.x + v.y * v.y <= 1f) return v;
                }
            }
        }
    }

    public static class GUI
    {
        /// <summary>True when the host presses the button of this label.</summary>
        public static bool Button(Rect position, string text) { return Engine.GuiButton(text); }
    }

    public static class Gizmos
    {
        /// <summary>
        /// Draws nothing in this stub.
        /// </summary>
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// Unity's RangeAttribute keeps these as min and max; this stub drops them.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}
