// Part of the stand-in for the Unity engine: Application, Screen, SystemInfo and their enums.
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
    public enum ThreadPriority { BelowNormal = 1, High = 4 }

    public static class Application
    {
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        static string dataPath;
        /// <summary>The folder of saved data: env var GAME_DATA_DIR, else a folder under the system temp folder; created on first use.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    var env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                    dataPath = string.IsNullOrEmpty(env) ? Path.Combine(Path.GetTempPath(), "game-data") : env;
                }
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
        }

        public static bool isPlaying { get; internal set; } = true;
        public static string version { get; set; } = "1.0";
        public static int targetFrameRate { get; set; } = -1;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

        /// <summary>The last URL asked to open (nothing is opened).</summary>
        public static string LastOpenedURL { get; private set; }
        public static int QuitCount { get; private set; }

        public static int loadedLevel => SceneManager.GetActiveScene().buildIndex;

        public static void OpenURL(string url) => LastOpenedURL = url;
        /// <summary>Sends OnApplicationQuit to the scripts and counts the call; the process goes on.</summary>
        public static void Quit() { QuitCount++; EngineLoop.Quit(); }

        /// <summary>No advertising id on this platform: calls back in the next frame with an empty id and tracking off.</summary>
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod)
        {
            if (delegateMethod != null) EngineLoop.Post(() => delegateMethod("", false, "Advertising identifier not available"));
            return true;
        }

        internal static void ResetState() { LastOpenedURL = null; QuitCount = 0; Time.timeScale = 1; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        public static string deviceModel { get; set; } = "Stand-in Device";
        static string uid;
        /// <summary>An id that stays the same on this machine (made from its name), settable by tests.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (uid != null) return uid;
                using (var sha = System.Security.Cryptography.SHA1.Create())
                    uid = Convert.ToHexString(sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
                return uid;
            }
            set => uid = value;
        }
    }
}
