// Stand-in for Unity's static services: Application, Time, Screen, Input, Debug and PlayerPrefs
// (kept in a file).
using System;
using Stubs;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { IPhonePlayer, Android }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
    public enum KeyCode { Escape }
    public enum TouchPhase { Moved }

    public static class Application
    {
        /// <summary>Android, so the game's native paths run against the device stand-in.</summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool isPlaying = true;
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "tops-player");
        public static bool quitting;

        public static void OpenURL(string url) { Device.Record("open url " + url); }

        /// <summary>
        /// CaptureScreenshot writes an empty file in this stub, unlike Unity, which saves a PNG of
        /// the rendered frame.
        /// </summary>
        public static void CaptureScreenshot(string fileName)
        {
            string path = Path.IsPathRooted(fileName) ? fileName : Path.Combine(persistentDataPath, fileName);
            File.WriteAllBytes(path, new byte[0]);
        }

        public static void Quit()
        {
            if (quitting) return;
            quitting = true;
            PlayerLoop.SendToAll("OnApplicationQuit");
            PlayerPrefs.Save();
        }
    }

    public static class Time
    {
        public static float time;
        public static float unscaledTime;
        public static float deltaTime;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        public static int sleepTimeout;
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        /// <summary>Set by the host: the key counts as pressed during the next frame.</summary>
        public static void Press(KeyCode key) { down.Add(key); }
        internal static void EndFrame() { down.Clear(); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        /// <summary>
        /// touchCount is fixed at 0 and GetTouch ignores its index in this stub, unlike Unity,
        /// which reports the device's touches.
        /// </summary>
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int i) { return new Touch(); }
        /// <summary>
        /// GetAxis gives 0 for any name in this stub, unlike Unity, which throws for an axis that
        /// is not set up.
        /// </summary>
        public static float GetAxis(string name) { return 0; }
    }

    public interface ILogger { bool logEnabled { get; set; } }

    public static class Debug
    {
        class Logger : ILogger { public bool logEnabled { get; set; } }
        public static ILogger logger = new Logger { logEnabled = true };
        /// <summary>Set by the host to hide the game's own debug lines.</summary>
        public static bool quiet;

        static void Write(string kind, object message)
        {
            if (!logger.logEnabled) return;
            if (quiet && kind == "log") return;
            Console.Error.WriteLine("[" + kind + "] " + message);
        }
        public static void Log(object message) { Write("log", message); }
        public static void LogError(object message) { Write("error", message); }
        public static void LogException(Exception e) { Write("exception", e); }
    }

    /// <summary>Kept in a JSON file in Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> data;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, string> Data
        {
            get
            {
                if (data == null)
                    data = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
                return data;
            }
        }

        static string Get(string key) { string v; return Data.TryGetValue(key, out v) ? v : null; }
        /// <summary>
        /// Each set writes the whole file at once in this stub, unlike Unity, which keeps changes
        /// in memory until Save or quit.
        /// </summary>
        static void Set(string key, string v) { Data[key] = v; Save(); }

        public static void SetInt(string key, int value) { Set(key, "i" + value); }
        public static void SetString(string key, string value) { Set(key, "s" + value); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int def) { string v = Get(key); return v != null && v[0] == 'i' ? int.Parse(v.Substring(1)) : def; }
        public static string GetString(string key, string def) { string v = Get(key); return v != null && v[0] == 's' ? v.Substring(1) : def; }

        public static void Save()
        {
            if (data == null) return;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(data));
        }
    }

    public static class Random
    {
        static System.Random rnd = new System.Random();
        /// <summary>The host's --seed: the same numbers on every run.</summary>
        public static void InitState(int seed) { rnd = new System.Random(seed); }
        public static int Range(int min, int max) { return max <= min ? min : rnd.Next(min, max); }
    }
}
