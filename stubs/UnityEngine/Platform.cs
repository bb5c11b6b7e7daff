// Stand-in for Unity's Time, Application, Screen, Cursor, QualitySettings, Debug and PlayerPrefs: a simulated clock, files in the data folders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Unlike Unity's wall clock, this reads the simulated unscaled time, which grows only in
        /// Advance by a fixed Engine.FrameTime per frame, so it stands still within a frame.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = Engine.FrameTime;
            deltaTime = Engine.FrameTime * timeScale;
            unscaledTime += unscaledDeltaTime;
            time += deltaTime;
        }
        internal static void Reset() { timeScale = 1f; deltaTime = unscaledDeltaTime = time = unscaledTime = 0; frameCount = 0; }
    }


    public static class Application
    {
        public static string dataPath => Path.Combine(AppContext.BaseDirectory, "Assets");
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        public static string persistentDataPath
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(AppContext.BaseDirectory, "SaveData");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        /// <summary>
        /// A fixed string, where Unity returns the version set for the built player.
        /// </summary>
        public static string version => "1.0.0";
        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; } = -1;
        public static void Quit() { Engine.Write("[quit]"); Engine.QuitRequested = true; }
        public static void OpenURL(string url) => Engine.Write($"[open url] {url}");
    }

    [Serializable]
    public struct Resolution
    {
        public int width, height;
        public int refreshRate;
        public override string ToString() => $"{width} x {height} @ {refreshRate}Hz";
    }

    public static class Screen
    {
        // kept between starts in PlayerPrefs under Unity's own keys, as Unity's player keeps them
        public static int width => PlayerPrefs.GetInt("Screenmanager Resolution Width", 1920);
        public static int height => PlayerPrefs.GetInt("Screenmanager Resolution Height", 1080);
        public static bool fullScreen => PlayerPrefs.GetInt("Screenmanager Is Fullscreen mode", 1) == 1;
        public static Rect safeArea => new Rect(0, 0, width, height);
        /// <summary>
        /// A fixed list of three sizes, where Unity lists the modes of the actual display.
        /// </summary>
        public static Resolution[] resolutions => new[] { new Resolution { width = 1280, height = 720, refreshRate = 60 }, new Resolution { width = 1600, height = 900, refreshRate = 60 }, new Resolution { width = 1920, height = 1080, refreshRate = 60 } };
        public static void SetResolution(int w, int h, bool full) { PlayerPrefs.SetInt("Screenmanager Resolution Width", w); PlayerPrefs.SetInt("Screenmanager Resolution Height", h); PlayerPrefs.SetInt("Screenmanager Is Fullscreen mode", full ? 1 : 0); }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public enum CursorLockMode { None, Locked, Confined }
    public enum CursorMode { Auto, ForceSoftware }
    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
        /// <summary>
        /// Empty body: the cursor image is never changed.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Write(message?.ToString() ?? "Null");
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Engine.Write("[warning] " + message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Engine.Write("[error] " + message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception e) => Engine.Write("[exception] " + e);
        public static void LogException(Exception e, Object context) => LogException(e);
        public static void Assert(bool condition, object message = null) { if (!condition) LogError("Assertion failed: " + message); }
    }

    /// <summary>Kept in a file under persistentDataPath, written at each change.</summary>
    public static class PlayerPrefs
    {
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, object> Load() => File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) : new Dictionary<string, object>();
        static void Set(string key, object value) { var all = Load(); all[key] = value; File.WriteAllText(FilePath, JsonConvert.SerializeObject(all)); }
        /// <summary>
        /// A value stored with another setter is converted, so GetInt on a key set with
        /// SetFloat(2.5f) gives 2, where Unity returns defaultValue.
        /// </summary>
        static T Get<T>(string key, T defaultValue) => Load().TryGetValue(key, out var v) && v != null ? (T)Convert.ChangeType(v, typeof(T)) : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static bool HasKey(string key) => Load().ContainsKey(key);
        public static void DeleteKey(string key) { var all = Load(); all.Remove(key); File.WriteAllText(FilePath, JsonConvert.SerializeObject(all)); }
        public static void DeleteAll() { if (File.Exists(FilePath)) File.Delete(FilePath); }
        public static void Save() { }
    }
}
