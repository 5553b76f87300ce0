// Stands in for the Unity engine: Debug to standard output, Application, PlayerPrefs persisted to the
// file that the setting UNITY_PLAYERPREFS names, keyboard and mouse Input that the host sets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using StandIn;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public static class Application
    {
        public static string identifier { get { return "com.game.city"; } }
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
        public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
    }

    public static class PlayerPrefs
    {
        // Each value keeps its kind: 'i' int, 'f' float, 's' string.
        static Dictionary<string, KeyValuePair<char, string>> values;
        static string loadedFrom;

        static string FilePath { get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS"); } }

        static Dictionary<string, KeyValuePair<char, string>> Values
        {
            get
            {
                string path = FilePath;
                if (values != null && loadedFrom == path) return values;
                values = new Dictionary<string, KeyValuePair<char, string>>();
                loadedFrom = path;
                if (!string.IsNullOrEmpty(path) && File.Exists(path))
                    foreach (string line in File.ReadAllLines(path))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length == 3) values[Uri.UnescapeDataString(p[0])] = new KeyValuePair<char, string>(p[1][0], Uri.UnescapeDataString(p[2]));
                    }
                return values;
            }
        }
        static void Set(string key, char kind, string value)
        {
            Values[key] = new KeyValuePair<char, string>(kind, value);
            Save();
        }
        public static void Save()
        {
            string path = FilePath;
            if (string.IsNullOrEmpty(path) || values == null) return;
            List<string> lines = new List<string>();
            foreach (var kv in values) lines.Add(Uri.EscapeDataString(kv.Key) + "\t" + kv.Value.Key + "\t" + Uri.EscapeDataString(kv.Value.Value));
            File.WriteAllLines(path, lines);
        }
        static string Get(string key, char kind)
        {
            KeyValuePair<char, string> v;
            return Values.TryGetValue(key, out v) && v.Key == kind ? v.Value : null;
        }

        public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
        public static float GetFloat(string key) { return GetFloat(key, 0); }
        public static float GetFloat(string key, float defaultValue) { string v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
        public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, 's') ?? defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteAll() { Values.Clear(); Save(); }

        /// <summary>Every key with its value, for the host's `prefs` command.</summary>
        internal static IEnumerable<KeyValuePair<string, string>> All()
        {
            foreach (var kv in Values) yield return new KeyValuePair<string, string>(kv.Key, kv.Value.Value);
        }
    }

    public enum KeyCode { Tab = 9, LeftShift = 304, LeftControl = 306, Mouse0 = 323, Mouse1 = 324 }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }
        public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }

        internal static void Clear() { held.Clear(); down.Clear(); axes.Clear(); }
        internal static void EndFrame() { down.Clear(); }
        internal static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && held.Add(key)) down.Add(key);
            if (!pressed) held.Remove(key);
        }
        internal static void SetAxis(string name, float value) { axes[name] = value; }
    }
}
