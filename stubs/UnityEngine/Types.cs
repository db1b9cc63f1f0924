// Stand-in for Unity's value types and static services: Vector2, Vector3, Quaternion, Color32,
// Mathf, Random, Time, Screen, Input, Debug, Application and PlayerPrefs (kept in a file).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 up { get { return new Vector2(0, 1); } }
        public static Vector2 down { get { return new Vector2(0, -1); } }

        public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        public static Quaternion Euler(Vector3 e)
        {
            double r = Math.PI / 360;
            double cx = Math.Cos(e.x * r), sx = Math.Sin(e.x * r), cy = Math.Cos(e.y * r), sy = Math.Sin(e.y * r);
            double cz = Math.Cos(e.z * r), sz = Math.Sin(e.z * r);
            return new Quaternion((float)(sx * cy * cz + cx * sy * sz), (float)(cx * sy * cz - sx * cy * sz),
                (float)(cx * cy * sz - sx * sy * cz), (float)(cx * cy * cz + sx * sy * sz));
        }
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }

        public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0f, 1f); }

        public static float Round(float f) { return (float)Math.Round(f); }
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 1 and reseeded by Engine.Reset, so the sequence repeats from run to run,
        /// unlike Unity, which seeds differently each run.
        /// </summary>
        internal static System.Random state = new System.Random(1);

        public static int Range(int min, int max) { return max <= min ? min : state.Next(min, max); }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime;
        public static float unscaledDeltaTime;
        public static float time;
        public static float unscaledTime;

        internal static void Reset()
        {
            timeScale = 1f; fixedDeltaTime = 0.02f; deltaTime = unscaledDeltaTime = time = unscaledTime = 0f;
        }

        internal static void Advance()
        {
            // Every frame is exactly Engine.FrameLength long, unlike Unity, where frame time
            // varies; with timeScale 0.5, each frame adds 1/30 to unscaledTime and 1/60 to time.
            unscaledDeltaTime = Engine.FrameLength;
            deltaTime = Engine.FrameLength * timeScale;
            unscaledTime += unscaledDeltaTime;
            time += deltaTime;
        }
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
        public static float dpi = 432;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { Escape }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>Fed by the host: finger 0 (which also counts as mouse button 0) and Escape.</summary>
    public static class Input
    {
        static Touch touch;
        static bool down, up, touching, escapeUp;

        public static Vector3 mousePosition { get { return touch.position; } }
        public static int touchCount { get { return touching ? 1 : 0; } }

        public static Touch GetTouch(int index)
        {
            if (!touching || index != 0) throw new ArgumentException("Index out of bounds.");
            return touch;
        }

        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetKeyUp(KeyCode key) { return key == KeyCode.Escape && escapeUp; }

        internal static void Reset() { touch = new Touch(); down = up = touching = escapeUp = false; }

        internal static void NewFrame()
        {
            down = up = escapeUp = false;
            if (touching) touch.phase = TouchPhase.Stationary;
        }

        public static void Press(float x, float y)
        {
            touch = new Touch { fingerId = 0, position = new Vector2(x, y), phase = TouchPhase.Began };
            touching = down = true;
        }

        public static void Move(float x, float y)
        {
            touch.position = new Vector2(x, y);
            touch.phase = TouchPhase.Moved;
        }

        public static void Lift()
        {
            touch.phase = TouchPhase.Ended;
            // The Ended phase is never seen through GetTouch, since touchCount drops to 0 at once,
            // unlike Unity, which reports an ending touch for that frame.
            touching = false;
            up = true;
        }

        public static void ReleaseEscape() { escapeUp = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Log("log: " + message); }
        public static void LogWarning(object message) { Engine.Log("warning: " + message); }
        public static void LogError(object message) { Engine.Log("error log: " + message); }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string persistentDataPath;
        public static NetworkReachability internetReachability;
        public static bool quitRequested;

        /// <summary>
        /// Only logs the address and opens nothing, unlike Unity.
        /// </summary>
        public static void OpenURL(string url) { Engine.Log("open " + url); }

        /// <summary>
        /// Only sets quitRequested and does not exit, unlike Unity in a built player.
        /// </summary>
        public static void Quit() { quitRequested = true; }
    }

    /// <summary>Each value is written through to prefs.txt in persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }

        internal static void Load()
        {
            values.Clear();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] p = line.Split('\t');
                if (p.Length != 3) continue;
                values[p[1]] = p[0] == "int" ? int.Parse(p[2], CultureInfo.InvariantCulture)
                    : p[0] == "float" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
            }
        }

        static void Set(string key, object value)
        {
            values[key] = value;
            File.WriteAllLines(FilePath, values.Select(kv => (kv.Value is int ? "int" : kv.Value is float ? "float" : "string")
                + "\t" + kv.Key + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
        }

        static T Get<T>(string key, T fallback) { return values.TryGetValue(key, out object v) && v is T t ? t : fallback; }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key) { return Get(key, 0); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static string GetString(string key) { return Get(key, ""); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static IEnumerable<KeyValuePair<string, object>> All() { return values; }
    }
}
