// Part of the stand-in for the Unity engine: Application, Screen, SystemInfo and their enums.
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
    public enum SystemLanguage { English = 10, Unknown = 42 }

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
        public static string temporaryCachePath { get { var p = Path.Combine(Path.GetTempPath(), "game-cache"); Directory.CreateDirectory(p); return p; } }
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static bool isPlaying { get; internal set; } = true;
        public static bool isEditor => false;
        public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static string version { get; set; } = "1.0";
        public static string productName { get; set; } = "Game";
        public static string identifier { get; set; } = "com.example.game";
        public static string bundleIdentifier => identifier;
        public static string companyName { get; set; } = "";
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

        /// <summary>The last URL asked to open (nothing is opened).</summary>
        public static string LastOpenedURL { get; private set; }
        public static int QuitCount { get; private set; }

        public static int loadedLevel => SceneManager.GetActiveScene().buildIndex;
        public static string loadedLevelName => SceneManager.GetActiveScene().name;
        public static void LoadLevel(int index) => SceneManager.LoadScene(index);
        public static void LoadLevel(string name) => SceneManager.LoadScene(name);

        public static void OpenURL(string url) => LastOpenedURL = url;
        /// <summary>Sends OnApplicationQuit to the scripts and counts the call; the process goes on.</summary>
        public static void Quit() { QuitCount++; EngineLoop.Quit(); }
        public static void Quit(int exitCode) => Quit();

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
        public static float dpi { get; set; } = 160;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool fullScreen { get; set; } = true;
        public static Rect safeArea => new Rect(0, 0, width, height);
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        public static string deviceModel { get; set; } = "Stand-in Device";
        public static string deviceName { get; set; } = "stand-in";
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static int systemMemorySize => 4096;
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
