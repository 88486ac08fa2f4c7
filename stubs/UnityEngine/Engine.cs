// Stand-in for the Unity engine, not the engine: the frame loop (Engine, the stand-in's own, not
// Unity's), game time, the screen, saved preferences, resources and the plain components.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<MonoBehaviour> starts = new List<MonoBehaviour>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static List<Object> destroys = new List<Object>();
        internal static int frameCount;
        internal static double time;

        // One frame of dt seconds: pending Starts, then due coroutines, then the frame's Destroys.
        public static void Frame(float dt)
        {
            frameCount++;
            time += dt;
            Time.deltaTime = dt;
            // Only Start and coroutines run; no Update or LateUpdate is ever called, where Unity
            // calls them on every active, enabled script each frame.
            foreach (MonoBehaviour b in starts.Where(b => b.isActiveAndEnabled).ToArray())
            {
                starts.Remove(b);
                b.started = true;
                if (b.Call("Start") is System.Collections.IEnumerator routine) b.StartCoroutine(routine);
            }
            foreach (Coroutine c in routines.ToArray())
                if (!c.stopped && c.frame < frameCount && c.wake <= time) c.Step();
            Object[] dead = destroys.ToArray();
            destroys.Clear();
            foreach (Object o in dead) o.DestroyNow();
        }

        // Runs frames for the given game time; nothing sleeps.
        public static void Run(float seconds, float dt = 0.02f)
        {
            for (double end = time + seconds - 1e-6; time < end;) Frame(dt);
        }

        // Forgets every pending Start, coroutine and Destroy, as a new run of the program would.
        public static void Reset()
        {
            starts.Clear();
            routines.Clear();
            destroys.Clear();
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 unless assigned; Unity reports the real screen and has no setter
        /// for width or height.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    // Values live in memory; Save writes them to a file beside the assembly that the next run reads.
    public static class PlayerPrefs
    {
        public class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        static Store store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();

        public static int GetInt(string key, int defaultValue = 0)
        {
            int v;
            return store.ints.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string v;
            return store.strings.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value) { store.ints[key] = value; }
        public static void SetString(string key, string value) { store.strings[key] = value; }
        public static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(store)); }
        public static void DeleteAll() { store = new Store(); }
    }

    public static class Resources
    {
        // Reads Resources/<path>.txt beside the assembly; null when there is none.
        public static T Load<T>(string path) where T : Object
        {
            string f = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            // Any T other than TextAsset gives null even when the file exists, where Unity loads
            // an asset of the asked type.
            return File.Exists(f) ? new TextAsset(File.ReadAllText(f)) as T : null;
        }

        /// <summary>
        /// An empty body; Unity frees unreferenced assets and returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }

    public class Texture2D : Object { }

    public class Sprite : Object
    {
        public Texture2D texture;
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
        public bool interactable = true;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Mathf
    {
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
        public static float Min(float a, float b) { return Math.Min(a, b); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
    }
}
