/*
 * Plain stand-in for the Unity engine: Time, Input, Application, Screen, Random, Mathf, Debug and
 * PlayerPrefs, as the game's scripts use them. The host sets input through Engine; PlayerPrefs
 * keep their values in the file that PlayerPrefs.Open names.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now, realtime;
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
        public static float timeSinceLevelLoad { get; internal set; }
    }

    public enum KeyCode { A, B, Escape }

    public static class Input
    {
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool mouseDown;

        public static Vector3 mousePosition { get; internal set; }
        public static Vector3 acceleration { get; internal set; }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        /// <summary>
        /// Only button 0 can ever be down in this stub, where Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseDown; }

        internal static void EndFrame() { keysDown.Clear(); }
        internal static void Clear()
        {
            keysDown.Clear();
            mouseDown = false;
            mousePosition = new Vector3(0, 0, 0);
            acceleration = new Vector3(0, 0, 0);
        }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        public static void LoadLevel(int index) { Engine.RequestLoad(index); }
        public static void LoadLevel(string name) { Engine.RequestLoad(Engine.SceneIndex(name)); }
        /// <summary>
        /// In this stub the load happens at once and nothing is returned, where Unity's
        /// LoadLevelAsync returns an AsyncOperation that completes over later frames.
        /// </summary>
        public static void LoadLevelAsync(string name) { LoadLevel(name); }

        public static void OpenURL(string url) { Console.WriteLine("Application.OpenURL: " + url); }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            PlayerPrefs.Flush();
            Engine.QuitRequested = true;
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
    }

    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed) { rng = new System.Random(seed); }
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        /// <summary>
        /// The result never reaches max here, since NextDouble stays below 1, while Unity's float
        /// Range can return max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0f, 1f); }
        public static float PingPong(float t, float length)
        {
            // C#'s % keeps the sign of t, so for t = -1 and length = 1, r is -1 and the result is
            // -1. Unity's PingPong wraps t into 0 to 2·length first and gives 1.
            float r = t % (length * 2);
            return length - Math.Abs(r - length);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message == null ? "Null" : Convert.ToString(message, CultureInfo.InvariantCulture));
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;
        static bool dirty;

        /// <summary>Points PlayerPrefs at a file and reads what it holds.</summary>
        public static void Open(string path)
        {
            file = path;
            values = new Dictionary<string, object>();
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] p = line.Split(' ');
                if (p.Length != 3) continue;
                string key = Uri.UnescapeDataString(p[0]), v = Uri.UnescapeDataString(p[2]);
                values[key] = p[1] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
                    : p[1] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
            }
        }

        internal static void Flush()
        {
            if (!dirty || file == null) return;
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in values)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(Uri.EscapeDataString(kv.Key)).Append(' ').Append(type).Append(' ').Append(Uri.EscapeDataString(v)).Append('\n');
            }
            File.WriteAllText(file, sb.ToString());
            dirty = false;
        }

        static void Set(string key, object value)
        {
            values[key] = value;
            dirty = true;
        }

        static T Get<T>(string key, T defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is T t ? t : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static string GetString(string key) { return Get(key, ""); }
        public static bool HasKey(string key) { return values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (values.Remove(key)) dirty = true;
        }

        public static void Save() { Flush(); }
    }
}
