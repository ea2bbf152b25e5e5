// Stand-in for the Unity engine: the static services (Time, Input, Screen, Application, Debug,
// Resources, PlayerPrefs). Time, Input and Screen are set by the host; Time.Step runs one frame and
// is the only member that Unity does not have.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }

        /// <summary>Runs one frame of the given length: Start, Update, coroutines, then destruction.</summary>
        public static void Step(float frameSeconds)
        {
            deltaTime = frameSeconds;
            time += frameSeconds;
            Engine.Step();
        }
    }

    public static class Input
    {
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount { get { return touches.Length; } }
        public static Vector3 mousePosition { get; set; }
        public static bool[] MouseButtonsDown { get; } = new bool[3];

        public static bool GetMouseButtonDown(int button) { return MouseButtonsDown[button]; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 2048;
        public static int height { get; set; } = 1536;
    }

    public class Application
    {
        public static bool isMobilePlatform { get; set; }
        public static bool isEditor { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogWarning(object message, Object context) { Console.WriteLine("Warning: " + message); }
    }

    public static class Resources
    {
        /// <summary>Folder of the game's resources; text assets are read from it, art is a blank placeholder.</summary>
        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            if (type == typeof(GameObject)) return Engine.All.Where(go => !go.Destroyed).ToArray();
            return Engine.All.SelectMany(go => go.Components).Where(type.IsInstanceOfType).ToArray();
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T) Load(path, typeof(T));
        }

        public static Object Load(string path, Type type)
        {
            if (type == typeof(TextAsset))
            {
                var file = Directory.Exists(Path.GetDirectoryName(Path.Combine(Folder, path)))
                    ? Directory.GetFiles(Path.GetDirectoryName(Path.Combine(Folder, path)), Path.GetFileName(path) + ".*").FirstOrDefault()
                    : null;
                return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = path };
            }
            // A path with no asset behind it still yields a new blank object here, whereas Unity's
            // Resources.Load returns null.
            var placeholder = (Object) Activator.CreateInstance(type, true);
            placeholder.name = path;
            return placeholder;
        }

        /// <summary>
        /// Does nothing and returns nothing here; Unity unloads unreferenced assets and returns an
        /// AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>The file named by the READING_PLAYERPREFS setting, else PlayerPrefs.json here.</summary>
        private static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("READING_PLAYERPREFS") ?? "PlayerPrefs.json"; }
        }

        private static string _loadedPath;
        private static Dictionary<string, string> _values;

        private static Dictionary<string, string> Values
        {
            get
            {
                if (_loadedPath != FilePath)
                {
                    _loadedPath = FilePath;
                    _values = File.Exists(_loadedPath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(_loadedPath))
                        : new Dictionary<string, string>();
                }
                return _values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            // Every set is written to the file at once here; Unity holds it in memory until Save
            // or quitting.
            Save();
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }
}
