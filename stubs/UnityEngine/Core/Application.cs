// Stand-in for Unity's UnityEngine.Application, RuntimePlatform, Screen, SystemInfo and HideFlags (engine
// stand-in): a Linux player whose data folders live under UNITY_DATA_DIR (default: a folder in the temp dir).
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61
    }

    public static class Application
    {
        static string Folder(string sub)
        {
            string root = Environment.GetEnvironmentVariable("UNITY_DATA_DIR");
            if (string.IsNullOrEmpty(root))
                root = Path.Combine(Path.GetTempPath(), "unity-standin");
            string dir = Path.Combine(root, sub);
            Directory.CreateDirectory(dir);
            return dir;
        }

        internal static string DataRoot
        {
            get { return Path.GetDirectoryName(Folder("persistent")); }
        }

        // The player this runs as: a Linux player, unless a test sets another device.
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        public static string persistentDataPath
        {
            get { return Folder("persistent"); }
        }

        public static string dataPath
        {
            get { return Folder("data"); }
        }

        public static string streamingAssetsPath
        {
            get { return Folder("StreamingAssets"); }
        }

        public static string temporaryCachePath
        {
            get { return Folder("cache"); }
        }

        public static string version { get; set; } = "1.0.0";

        public static bool isPlaying
        {
            get { return true; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static bool quitRequested { get; private set; }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            // Unity's Quit ends the player; here it only logs and sets quitRequested, so code
            // after the call goes on running.
            quitRequested = true;
        }

        public static void OpenURL(string url)
        {
            // No browser is opened, unlike Unity; the URL is only written to the log.
            Debug.Log("Application.OpenURL: " + url);
        }

        [Obsolete]
        public static void LoadLevel(string name)
        {
            SceneManager.LoadScene(name, LoadSceneMode.Single);
        }

        [Obsolete]
        public static void LoadLevel(int index)
        {
            SceneManager.LoadScene(index, LoadSceneMode.Single);
        }

        [Obsolete]
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            return SceneManager.LoadSceneAsync(levelName, LoadSceneMode.Single);
        }

        [Obsolete]
        public static void LoadLevelAdditive(string name)
        {
            SceneManager.LoadScene(name, LoadSceneMode.Additive);
        }

        [Obsolete]
        public static void LoadLevelAdditive(int index)
        {
            SceneManager.LoadScene(index, LoadSceneMode.Additive);
        }

        [Obsolete]
        public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
        {
            return SceneManager.LoadSceneAsync(levelName, LoadSceneMode.Additive);
        }

        [Obsolete]
        public static AsyncOperation LoadLevelAdditiveAsync(int index)
        {
            return SceneManager.LoadSceneAsync(index, LoadSceneMode.Additive);
        }

        [Obsolete]
        public static bool UnloadLevel(string scenePath)
        {
            return SceneManager.UnloadScene(scenePath);
        }

        [Obsolete]
        public static bool UnloadLevel(int index)
        {
            return SceneManager.UnloadScene(index);
        }
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// Unity's Screen.width, height and dpi are read-only and report the real display; here
        /// they are fixed, settable values.
        /// </summary>
        public static int width { get; set; } = 1920;

        public static int height { get; set; } = 1080;

        public static float dpi { get; set; } = 96f;

        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            // Unity returns an identifier of the real device; this stub gives the same fixed text
            // on every machine.
            get { return "linux-standin-device"; }
        }

        public static string deviceModel
        {
            get { return "Linux PC"; }
        }
    }
}
