// Stand-in for Unity's Application, RuntimePlatform and SystemLanguage (UnityEngine): folders set by the host; the player is Android.
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath { get; private set; } = Path.Combine(Path.GetTempPath(), "persistent");
        public static string dataPath { get; private set; } = Path.Combine(Directory.GetCurrentDirectory(), "Assets");
        public static string streamingAssetsPath { get; private set; } = Path.Combine(dataPath, "StreamingAssets");
        public static RuntimePlatform platform => RuntimePlatform.Android;
        /// <summary>
        /// This is always English, whatever the host's language. Unity reports the device's
        /// language.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        public static void Quit() { PlayerLoop.quitRequested = true; }

        // Stand-in only: the host's folders.
        public static void SetPaths(string persistent, string data, string streamingAssets)
        {
            persistentDataPath = persistent;
            dataPath = data;
            streamingAssetsPath = streamingAssets;
            PlayerPrefs.Reset();
        }
    }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
    public enum SystemLanguage { Chinese = 6, English = 10, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

    public static class SystemInfo
    {
        public static string deviceModel => "stand-in";
        public static string deviceName => "stand-in";
        public static string graphicsDeviceName => "none";
        public static string processorType => "stand-in";
        /// <summary>
        /// This is a fixed 4096. Unity reports the device's memory in megabytes.
        /// </summary>
        public static int systemMemorySize => 4096;
    }
}
