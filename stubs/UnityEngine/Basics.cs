// Stand-in for Unity's engine (not Unity itself): time, screen, keyboard, application, log, maths and resources.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public static class Time
    {
        private static readonly Stopwatch clock = Stopwatch.StartNew();
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }

        internal static void NextFrame()
        {
            float now = (float)clock.Elapsed.TotalSeconds;
            deltaTime = now - time;
            time = now;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1260 by 840 here, whatever the host; Unity gives the size of the
        /// actual window.
        /// </summary>
        public static int width { get { return 1260; } }
        public static int height { get { return 840; } }
    }

    /// <summary>
    /// Only these three keys exist in this stub; Unity's KeyCode has many more.
    /// </summary>
    public enum KeyCode { None, Escape, F2 }

    // The keys that the host presses: a key pressed or released between two frames is seen in the next one.
    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
        private static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        public static void Press(KeyCode key) { held.Add(key); pressed.Add(key); }
        public static void Release(KeyCode key) { held.Remove(key); released.Add(key); }

        internal static void NextFrame()
        {
            down = pressed;
            up = released;
            pressed = new HashSet<KeyCode>();
            released = new HashSet<KeyCode>();
        }
    }

    public static class Application
    {
        public static string version { get; set; } = "1.0";
        public static bool quitting { get; private set; }
        /// <summary>
        /// This only sets the flag here and the process keeps running; Unity's Quit closes a built
        /// player.
        /// </summary>
        public static void Quit() { quitting = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Round(float f) { return (float)Math.Round(f); }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1); } }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(); } }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        private Color[] pixels;
        public Texture2D(int width, int height) { pixels = new Color[width * height]; }
        public void SetPixels(Color[] colors) { pixels = colors; }
        /// <summary>
        /// This does nothing here; in Unity it uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }
    }

    // Loads from the Resources folder beside the game's assembly; null where there is no such file, as in Unity.
    public static class Resources
    {
        private static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(Folder, path);
            Object asset = null;
            // Unlike Unity, a texture comes back with no pixels, a skin with default styles, and a
            // prefab with only its name, tag and script types, none of the scripts' saved field
            // values.
            if (typeof(T) == typeof(GameObject) && File.Exists(file + ".prefab"))
                asset = LoadPrefab(File.ReadAllText(file + ".prefab"));
            else if (typeof(T) == typeof(Texture2D) && File.Exists(file + ".png"))
                asset = new Texture2D(0, 0) { name = Path.GetFileName(path) };
            else if (typeof(T) == typeof(GUISkin) && File.Exists(file + ".guiskin"))
                asset = new GUISkin { name = path };
            return asset as T;
        }

        // The GameObject's m_Name and m_TagString, and one script per MonoBehaviour's m_Script guid (from the scripts' .meta files).
        private static GameObject LoadPrefab(string yaml)
        {
            GameObject prefab = new GameObject(Regex.Match(yaml, @"m_Name: (.*)").Groups[1].Value.Trim(), false);
            prefab.tag = Regex.Match(yaml, @"m_TagString: (.*)").Groups[1].Value.Trim();
            foreach (Match script in Regex.Matches(yaml, @"m_Script: \{.*guid: (\w+)"))
                prefab.AddComponent(ScriptType(script.Groups[1].Value));
            return prefab;
        }

        private static Type ScriptType(string guid)
        {
            string meta = Directory.GetFiles(AppContext.BaseDirectory, "*.cs.meta", SearchOption.AllDirectories)
                .First(f => File.ReadAllText(f).Contains("guid: " + guid));
            string typeName = Path.GetFileName(meta).Replace(".cs.meta", "");
            return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).First(t => t != null);
        }
    }
}
