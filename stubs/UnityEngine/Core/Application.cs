// Stand-in for Unity (UnityEngine): not the engine, a plain replacement that lets the game's scripts build and run.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static LogCallback logCallback;
        static string persistentPath;

        public static int targetFrameRate { get; set; }
        public static bool runInBackground { get; set; }
        public static string loadedLevelName { get; internal set; }

        static Application() { Reset(); }

        internal static void Reset()
        {
            targetFrameRate = 60;
            runInBackground = false;
            logCallback = null;
            loadedLevelName = "";
            persistentPath = null;
        }

        /// <summary>
        /// Unity returns a per-platform data folder; this stub takes the UNITY_PERSISTENT_DATA_PATH
        /// environment variable, else "persistent" under the current directory, and creates that
        /// folder on first read.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                if (persistentPath == null)
                {
                    string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                    persistentPath = Path.GetFullPath(string.IsNullOrEmpty(path) ? "persistent" : path);
                    Directory.CreateDirectory(persistentPath);
                }
                return persistentPath;
            }
        }

        public static AsyncOperation LoadLevelAsync(string name) { return PlayerLoop.RequestLoad(name); }

        public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }

        /// <summary>
        /// Unity opens the URL in the system browser; this stub only logs it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

        public static void Quit() { PlayerLoop.quit = true; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
        public static float realtimeSinceStartup { get { return (float)PlayerLoop.clock.Elapsed.TotalSeconds; } }
        internal static float levelLoadTime;
    }

    public static class Debug
    {
        public static void Log(object message) { Write(message, null, LogType.Log); }
        public static void LogWarning(object message) { Write(message, null, LogType.Warning); }
        public static void LogError(object message) { Write(message, null, LogType.Error); }

        public static void LogException(Exception exception)
        {
            Write(exception.GetType().FullName + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }

        static void Write(object message, string stackTrace, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            if (type == LogType.Log) Console.WriteLine(text);
            else Console.WriteLine(type + ": " + text + (type == LogType.Exception ? Environment.NewLine + stackTrace : ""));
            Application.LogCallback callback = Application.logCallback;
            if (callback != null) callback(text, stackTrace ?? new System.Diagnostics.StackTrace(2, false).ToString(), type);
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        /// <summary>
        /// Where Unity returns null for a path with no asset, this stub never fails: it builds and
        /// caches a new object named after the path's last segment, making a GameObject when plain
        /// Object is asked for.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            if (type == typeof(Object)) type = typeof(GameObject);
            string key = type.FullName + ":" + path;
            Object found;
            lock (cache)
            {
                if (cache.TryGetValue(key, out found) && found) return found;
            }
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(GameObject)) found = new GameObject(name, true, true, true);
            else
            {
                found = (Object)PlayerLoop.Create(type);
                found.name = name;
            }
            lock (cache) cache[key] = found;
            return found;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.done = true;
            return op;
        }
    }

    public struct NetworkPlayer
    {
        public string ipAddress { get { return "127.0.0.1"; } }
    }

    public static class Network
    {
        public static NetworkPlayer player { get { return new NetworkPlayer(); } }
    }
}
