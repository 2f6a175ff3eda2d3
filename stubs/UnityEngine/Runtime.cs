// Stand-in for the Unity engine: time, application, player prefs, resources, logging, JSON, WWW, yield instructions, scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Reset() { deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = 0f; frameCount = 0; timeScale = 1f; }
        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt; deltaTime = dt * timeScale; time += deltaTime;
            unscaledTime += dt; realtimeSinceStartup += dt; frameCount++;
        }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public static class Application
    {
        static string persistent, streaming;
        static Application() { SetPaths(null, null); }

        internal static void SetPaths(string persistentPath, string streamingPath)
        {
            // Without a given path, the data folder is a fixed subfolder of the local application
            // data folder, not the company and product folder Unity builds from the player
            // settings.
            persistent = persistentPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TankGame");
            Directory.CreateDirectory(persistent);
            streaming = streamingPath ?? Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        }

        public static string persistentDataPath => persistent;
        public static string streamingAssetsPath => streaming;
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        /// <summary>
        /// Always reports a Linux player, whatever system the code really runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; } = -1;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;
        public static void LoadLevel(string name) => SceneManager.LoadScene(name);
    }

    public static class Screen
    {
        /// <summary>
        /// Screen size is fixed at 1280 by 720 and never follows a real window or display.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public static class PlayerPrefs
    {
        class Data { public Dictionary<string, int> ints = new Dictionary<string, int>(); public Dictionary<string, float> floats = new Dictionary<string, float>(); public Dictionary<string, string> strings = new Dictionary<string, string>(); }
        static readonly JsonSerializerOptions opts = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true, NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals };
        static Data data;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static PlayerPrefs() { Load(); }

        internal static void Load()
        {
            data = new Data();
            // Preferences live in a JSON file under persistentDataPath, read when the class is
            // first used, rather than in the platform store Unity uses, such as the registry on
            // Windows.
            try { if (File.Exists(FilePath)) data = JsonSerializer.Deserialize<Data>(File.ReadAllText(FilePath), opts) ?? new Data(); }
            catch (Exception e) { Debug.LogWarning("PlayerPrefs: could not read " + FilePath + ": " + e.Message); }
        }

        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(data, opts));
        static void Remove(string key) { data.ints.Remove(key); data.floats.Remove(key); data.strings.Remove(key); }

        public static void SetInt(string key, int value) { Remove(key); data.ints[key] = value; }
        public static void SetFloat(string key, float value) { Remove(key); data.floats[key] = value; }
        public static void SetString(string key, string value) { Remove(key); data.strings[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) => data.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => data.floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => data.strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static bool HasKey(string key) => data.ints.ContainsKey(key) || data.floats.ContainsKey(key) || data.strings.ContainsKey(key);
        public static void DeleteAll() => data = new Data();
    }

    public static class Resources
    {
        public static Object Load(string path) => EngineHost.resources.TryGetValue(path, out var o) && o != null ? o : null;
        public static Object Load(string path, Type systemTypeInstance) { var o = Load(path); return o != null && systemTypeInstance.IsInstanceOfType(o) ? o : null; }
    }

    public static class Debug
    {
        static void Write(string prefix, object message, bool error)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(prefix + text);
            EngineHost.Log.Add(text);
            if (error) EngineHost.Errors.Add(text);
        }
        public static void Log(object message) => Write("", message, false);
        public static void LogWarning(object message) => Write("Warning: ", message, false);
        public static void LogError(object message) => Write("Error: ", message, true);
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions opts = new JsonSerializerOptions { IncludeFields = true };
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, opts);
    }

    /// <summary>Reads a local file (file:// URL or plain path) at once.</summary>
    public class WWW : IDisposable
    {
        public readonly string url;
        public byte[] bytes { get; }
        public string error { get; }
        public bool isDone => true;

        public WWW(string url)
        {
            this.url = url;
            try
            {
                string path = url.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
                // Network URLs are never fetched and end with an empty byte array and an error;
                // local files are read in the constructor, so isDone is true at once, unlike
                // Unity's asynchronous download.
                if (url.Contains("://") && !url.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) throw new IOException("no network in this build: " + url);
                bytes = File.ReadAllBytes(path);
            }
            catch (Exception e) { bytes = new byte[0]; error = e.Message; }
        }
        public void LoadImageIntoTexture(Texture2D tex) => tex.LoadImage(bytes);
        public void Dispose() { }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int waitFrame;
        internal float until;
        internal bool done;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        internal LoadSceneMode mode;
        internal int readyFrame;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => EngineHost.QueueLoad(sceneName, mode, true);
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => EngineHost.QueueLoad(sceneName, mode, false);
        public static bool UnloadScene(string sceneName) { EngineHost.UnloadScene(sceneName); return true; }
    }
}
