// Stand-in for UnityEngine (the Unity host): Application (data folder set by the host, LoadLevel over the host's
// scene table), Time, Screen, Debug (the console), PlayerPrefs (a small file) and Input (only the console's tap is pressed).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Application
    {
        internal static string s_loadedLevelName = "";
        static string s_dataPath = Path.Combine(AppContext.BaseDirectory, "Data");

        // the folder the host gives the game
        public static string dataPath { get { return s_dataPath; } set { s_dataPath = value; } }
        public static bool isEditor { get { return false; } }
        public static string loadedLevelName { get { return s_loadedLevelName; } }

        // destroys what is not DontDestroyOnLoad and builds the scene the host registered under that name;
        // called during a frame, it happens at the end of that frame
        public static void LoadLevel(string name) { Engine.LoadLevel(name); }
    }

    public static class Time
    {
        internal static double s_time;      // kept in double so that stepped frames add up exactly enough
        internal static float s_deltaTime;
        internal static double s_fixedTime;
        internal const float FixedStep = 0.02f;
        public static float time { get { return (float)s_time; } }
        // work due at t is done in the first frame whose time reaches t
        internal static bool Reached(double t) { return s_time + 1e-6 >= t; }
        public static float deltaTime { get { return s_deltaTime; } }
    }

    public static class Screen
    {
        public static int width { get { return 960; } }
        public static int height { get { return 640; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message ?? "Null"); }
        public static void LogWarning(object message) { Console.WriteLine("[Warning] " + message); }
        public static void LogError(object message) { Console.WriteLine("[Error] " + message); }
        internal static void LogException(Exception e, string where) { Console.WriteLine("[Exception] " + where + ": " + e); }
    }

    // key/value lines in Application.dataPath/PlayerPrefs.txt
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_values;
        static string s_file;

        static Dictionary<string, string> Values()
        {
            string file = Path.Combine(Application.dataPath, "PlayerPrefs.txt");
            if (s_values != null && s_file == file) return s_values;
            s_file = file;
            s_values = new Dictionary<string, string>();
            if (File.Exists(file))
                foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
                {
                    int tab = line.IndexOf('\t');
                    if (tab > 0) s_values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                }
            return s_values;
        }

        public static string GetString(string key)
        {
            return Values().TryGetValue(key, out string v) ? v : "";
        }

        public static void SetString(string key, string value)
        {
            Dictionary<string, string> values = Values();
            values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(s_file));
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> kv in values) sb.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
            File.WriteAllText(s_file, sb.ToString(), Encoding.UTF8);
        }

        static string Escape(string s) { return (s ?? "").Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
    }

    // there is no keyboard, mouse or touch screen (the console's click stands in for a tap on a widget); the console's
    // tap on the world is a touch that ends in the next frame where the tapped point shows on the main camera
    public static class Input
    {
        internal static GameObject s_tapObject;     // what the tap lands on (null: no tap)
        internal static Vector3 s_tapPoint;

        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && (object)s_tapObject != null; }
        public static Vector3 mousePosition
        {
            get { return (object)s_tapObject != null && Camera.main != null ? Camera.main.WorldToScreenPoint(s_tapPoint) : Vector3.zero; }
        }
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }
    }

    public struct Touch
    {
        public TouchPhase phase { get; internal set; }
        public Vector2 position { get; internal set; }
    }

    public enum TouchPhase { Moved = 1 }

    public enum KeyCode { G = 103, R = 114 }
}
