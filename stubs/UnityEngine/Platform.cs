// Part of the stand-in for the game engine: the device and platform services (application, screen,
// quality, saved preferences, logging, JSON, audio, camera, sprites, line renderer, input).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, LinuxPlayer = 13 }

    public static class Application
    {
        static string path;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Fixed values: this stub always reports a Linux player outside the editor, where Unity
        /// reports the platform it actually runs on.
        /// </summary>
        public static bool isEditor => false;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        // A folder the host sets; it is created when set.
        public static string persistentDataPath
        {
            get => path ??= Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "engine-standin-data")).FullName;
            set => path = Directory.CreateDirectory(value).FullName;
        }

        /// <summary>
        /// Prints the address instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3 }

    public static class Screen
    {
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
    }

    public static class QualitySettings
    {
        static int level;
        static string[] list = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        /// <summary>
        /// Settable here, unlike Unity's read-only names; assigning clamps the current level again
        /// to the new list.
        /// </summary>
        public static string[] names { get => list; set { list = value ?? new string[0]; SetQualityLevel(level); } }
        public static int GetQualityLevel() => level;
        /// <summary>
        /// applyExpensiveChanges is ignored and only the index is stored, so no rendering setting
        /// changes.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => level = Math.Clamp(index, 0, Math.Max(0, list.Length - 1));
    }

    // Kept in a file under persistentDataPath, written on every change; reloaded when that folder changes.
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
        }

        static Store store;
        static string file;

        static Store Data
        {
            get
            {
                string p = Path.Combine(Application.persistentDataPath, "playerprefs.json");
                if (store != null && p == file) return store;
                file = p;
                try { store = File.Exists(p) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(p)) : null; }
                catch (Exception) { store = null; }
                return store ??= new Store();
            }
        }

        public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Data.floats.TryGetValue(key, out float v) ? v : defaultValue;
        public static void SetInt(string key, int value) { Data.floats.Remove(key); Data.ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Data.ints.Remove(key); Data.floats[key] = value; Save(); }
        public static void DeleteAll() { Data.ints.Clear(); Data.floats.Clear(); Save(); }
        public static void Save() { Store s = Data; File.WriteAllText(file, JsonSerializer.Serialize(s)); }
        internal static void Drop() { store = null; file = null; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message?.ToString() ?? "Null");
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Serialises public properties too and skips private [SerializeField] fields, unlike
        /// Unity's JsonUtility, which uses only public and [SerializeField] fields.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), options);

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default;
            try { return JsonSerializer.Deserialize<T>(json, options); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; }
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    // There is no sound device: nothing is played.
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public void PlayOneShot(AudioClip clip) { }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    public sealed class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                // Returns the first enabled camera of any tag, where Unity's Camera.main wants the
                // tag MainCamera.
                foreach (GameObject go in Engine.Live())
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c is not null && c.enabled) return c;
                }
                return null;
            }
        }
    }

    // A blank placeholder image.
    public sealed class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public sealed class LineRenderer : Component
    {
        Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position)
        {
            // Grows the array for an index past its end, where Unity rejects an index at or beyond
            // positionCount.
            if (index >= positions.Length) Array.Resize(ref positions, index + 1);
            positions[index] = position;
        }
    }

    public enum KeyCode { UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }
    public enum TouchPhase { Began, Ended }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    // All input is set by the host; key-ups last for the next frame only.
    public static partial class Input
    {
        static Touch[] current = new Touch[0];
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
        static Vector3 mouse;

        public static Touch[] touches => (Touch[])current.Clone();
        public static int touchCount => current.Length;
        // The engine simulates the mouse from the first touch.
        public static Vector3 mousePosition => mouse;
        public static bool GetKey(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => released.Contains(key);

        public static void SetTouches(params Touch[] touches)
        {
            current = touches ?? new Touch[0];
            if (current.Length > 0) mouse = current[0].position;
        }
        public static void SetKey(KeyCode key, bool held) { if (held) down.Add(key); else down.Remove(key); }
        public static void SetKeyUp(KeyCode key) => released.Add(key);
        public static void ClearFrameInput() { released.Clear(); current = new Touch[0]; }
        internal static void EndFrame() => released.Clear();
        internal static void ClearAll() { ClearFrameInput(); down.Clear(); mouse = Vector3.zero; }
    }
}
