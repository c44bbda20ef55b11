// Stand-in for UnityEngine's Time, Input, KeyCode, Cursor, Screen, Application, Debug, PlayerPrefs and
// Resources; the host sets time, keys and mouse axes through UnityHost.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        None, Escape, Space, Return, UpArrow, DownArrow, RightArrow, LeftArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static readonly HashSet<int> mouseDown = new HashSet<int>();
        internal static float mouseX;
        internal static float mouseY;

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetMouseButtonDown(int button) => mouseDown.Contains(button);
        /// <summary>
        /// Keyboard axes jump straight to -1, 0 or 1 in this stub; Unity's GetAxis smooths them
        /// over time, and only GetAxisRaw jumps.
        /// </summary>
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);

        public static float GetAxisRaw(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal":
                    return Axis(KeyCode.D, KeyCode.RightArrow, KeyCode.A, KeyCode.LeftArrow);
                case "Vertical":
                    return Axis(KeyCode.W, KeyCode.UpArrow, KeyCode.S, KeyCode.DownArrow);
                case "Mouse X":
                    return mouseX;
                case "Mouse Y":
                    return mouseY;
                default:
                    return 0;
            }
        }

        private static float Axis(KeyCode plus, KeyCode plusArrow, KeyCode minus, KeyCode minusArrow) =>
            (GetKey(plus) || GetKey(plusArrow) ? 1 : 0) - (GetKey(minus) || GetKey(minusArrow) ? 1 : 0);
    }

    public enum CursorLockMode
    {
        None,
        Locked,
        Confined
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 640;
        public static int height { get; private set; } = 480;
        public static bool fullScreen { get; private set; }

        /// <summary>
        /// The new size applies at once in this stub; Unity applies a resolution change when the
        /// current frame finishes.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        internal static void Reset() => SetResolution(640, 480, false);
    }

    public static class Application
    {
        public static string persistentDataPath => UnityHost.PersistentDataPath;

        public static void Quit() => UnityHost.QuitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message)
        {
            UnityHost.Errors.Add(message.ToString());
            Console.Error.WriteLine("Error: " + message);
        }
    }

    /// <summary>
    /// Int and float preferences, written by Save to a file in persistentDataPath and read again at the next
    /// start.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> prefs;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

        private static Dictionary<string, object> Prefs => prefs ??= Load();

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        /// <summary>
        /// A missing key gives 0, and this stub has no overload that takes a default value, unlike
        /// Unity.
        /// </summary>
        public static int GetInt(string key) => Prefs.TryGetValue(key, out object value) && value is int i ? i : 0;
        public static float GetFloat(string key, float defaultValue = 0f) => Prefs.TryGetValue(key, out object value) && value is float f ? f : defaultValue;
        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static void SetFloat(string key, float value) => Prefs[key] = value;

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Prefs.Select(p => p.Key + "\t" + (p.Value is int ? "int" : "float") + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Values set since the last Save are lost here; Unity also writes PlayerPrefs to disk when
        /// the application quits without Save being called.
        /// </summary>
        internal static void Reset() => prefs = null;

        private static Dictionary<string, object> Load()
        {
            Dictionary<string, object> loaded = new Dictionary<string, object>();
            if (File.Exists(FilePath))
            {
                foreach (string[] line in File.ReadAllLines(FilePath).Select(l => l.Split('\t')))
                {
                    loaded[line[0]] = line[1] == "int" ? int.Parse(line[2], CultureInfo.InvariantCulture) : (object)float.Parse(line[2], CultureInfo.InvariantCulture);
                }
            }
            return loaded;
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Every object of the type in the scene, inactive ones too; prefabs kept out of the scene are not found.
        /// </summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => UnityHost.Find<T>(true).ToArray();
    }
}
