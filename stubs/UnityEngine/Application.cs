// Stands in for the Unity engine (UnityEngine.dll, Unity 4): Application, Time, Debug, PlayerPrefs (kept in a file),
// Resources (read from the game's Resources folders), Screen and SystemInfo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2,
    }

    public sealed class Application
    {
        public static RuntimePlatform platform { get { return PlayerLoop.Platform; } }
        public static NetworkReachability internetReachability { get { return PlayerLoop.Reachability; } }
        public static int targetFrameRate { get; set; }

        public static string persistentDataPath { get { return Folder("PersistentData"); } }
        public static string temporaryCachePath { get { return Folder("TemporaryCache"); } }
        static string sStreamingAssetsPath;

        /// <summary>The game's folder named StreamingAssets below PlayerLoop.AssetsRoot's Assets, else one under the data
        /// folder.</summary>
        public static string streamingAssetsPath
        {
            get
            {
                if (sStreamingAssetsPath != null) return sStreamingAssetsPath;
                string tPath = Path.Combine(PlayerLoop.AssetsRoot, "Assets");
                if (Directory.Exists(tPath))
                {
                    string[] tFound = Directory.GetDirectories(tPath, "StreamingAssets", SearchOption.AllDirectories);
                    if (tFound.Length > 0) return sStreamingAssetsPath = tFound[0];
                }
                return Folder("StreamingAssets");
            }
        }

        internal static void Forget() { sStreamingAssetsPath = null; }

        static string Folder(string pName)
        {
            string tPath = Path.Combine(PlayerLoop.DataPath, pName);
            Directory.CreateDirectory(tPath);
            return tPath;
        }

        /// <summary>Loads the level at the end of the frame: every object but the DontDestroyOnLoad ones goes.</summary>
        public static void LoadLevel(int index) { PlayerLoop.RequestLevel(index); }

        /// <summary>
        /// The URL is only added to PlayerLoop.OpenedUrls and nothing opens, unlike Unity, which
        /// hands it to the browser or the app that handles it.
        /// </summary>
        public static void OpenURL(string url) { PlayerLoop.OpenedUrls.Add(url); }

        /// <summary>Raises PlayerLoop.QuitRequested; the host stops.</summary>
        public static void Quit() { PlayerLoop.QuitRequested = true; }

        /// <summary>Writes what was rendered (nothing is drawn here: a blank screen) as a PNG under persistentDataPath.</summary>
        public static void CaptureScreenshot(string filename)
        {
            Texture2D tScreen = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            File.WriteAllBytes(Path.Combine(persistentDataPath, filename), tScreen.EncodeToPNG());
        }
    }

    public sealed class Time
    {
        static float sTime;
        static float sDeltaTime;
        static float sRealtime;
        internal static int sFrameCount;

        public static float time { get { return sTime; } }
        public static float deltaTime { get { return sDeltaTime; } }
        public static float realtimeSinceStartup { get { return sRealtime; } }

        internal static void Advance(float pSeconds)
        {
            sFrameCount++;
            sDeltaTime = pSeconds;
            sTime += pSeconds;
            // realtimeSinceStartup moves only by the seconds each frame is advanced, just as time
            // does, unlike Unity, where it follows the real clock.
            sRealtime += pSeconds;
        }

        internal static void Reset()
        {
            sTime = 0f;
            sDeltaTime = 0f;
            sRealtime = 0f;
            sFrameCount = 0;
        }
    }

    public sealed class Debug
    {
        /// <summary>
        /// Writes the message as a line to standard output, and LogError to standard error, unlike
        /// Unity, which writes to its own console and log with a stack trace.
        /// </summary>
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }

    /// <summary>Kept in memory, read from and written to DataPath/PlayerPrefs.txt (Save, and on quit).</summary>
    public sealed class PlayerPrefs
    {
        static Dictionary<string, object> sPrefs;

        static string FilePath { get { return Path.Combine(PlayerLoop.DataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (sPrefs != null) return sPrefs;
                sPrefs = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    foreach (string tLine in File.ReadAllLines(FilePath, Encoding.UTF8))
                    {
                        string[] tParts = tLine.Split('\t');
                        if (tParts.Length != 3) continue;
                        string tKey = Uri.UnescapeDataString(tParts[1]);
                        string tValue = Uri.UnescapeDataString(tParts[2]);
                        if (tParts[0] == "i") sPrefs[tKey] = int.Parse(tValue);
                        else sPrefs[tKey] = tValue;
                    }
                }
                return sPrefs;
            }
        }

        internal static void Forget() { sPrefs = null; }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }

        public static int GetInt(string key)
        {
            object tValue;
            return Prefs.TryGetValue(key, out tValue) && tValue is int ? (int)tValue : 0;
        }

        public static string GetString(string key)
        {
            object tValue;
            return Prefs.TryGetValue(key, out tValue) && tValue is string ? (string)tValue : "";
        }

        public static void SetInt(string key, int value) { Prefs[key] = value; }
        public static void SetString(string key, string value) { Prefs[key] = value; }

        public static void Save()
        {
            if (sPrefs == null) return;
            StringBuilder tText = new StringBuilder();
            foreach (KeyValuePair<string, object> tPair in sPrefs)
            {
                tText.Append(tPair.Value is int ? "i" : "s").Append('\t')
                    .Append(Uri.EscapeDataString(tPair.Key)).Append('\t')
                    .Append(Uri.EscapeDataString(tPair.Value.ToString() ?? "")).Append('\n');
            }
            Directory.CreateDirectory(PlayerLoop.DataPath);
            // The prefs go to a text file of lines holding a type letter, an escaped key and an
            // escaped value, separated by tabs, unlike Unity, which keeps them in the registry or
            // a platform preferences file.
            File.WriteAllText(FilePath, tText.ToString(), new UTF8Encoding(false));
        }
    }

    public class AsyncOperation : YieldInstruction
    {
    }

    public class TextAsset : Object
    {
        internal byte[] mBytes;

        public byte[] bytes { get { return mBytes; } }
    }

    /// <summary>Loads from the files under every folder named Resources below PlayerLoop.AssetsRoot's Assets: pictures
    /// as Texture2D, sounds as AudioClip, anything else as TextAsset.</summary>
    public sealed class Resources
    {
        static Dictionary<string, string> sFiles;

        internal static void Forget() { sFiles = null; }

        static Dictionary<string, string> Files
        {
            get
            {
                if (sFiles != null) return sFiles;
                sFiles = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                string tPath = Path.Combine(PlayerLoop.AssetsRoot, "Assets");
                if (!Directory.Exists(tPath)) return sFiles;
                foreach (string tFolder in Directory.GetDirectories(tPath, "Resources", SearchOption.AllDirectories))
                {
                    foreach (string tFile in Directory.GetFiles(tFolder, "*", SearchOption.AllDirectories))
                    {
                        string tExtension = Path.GetExtension(tFile).ToLowerInvariant();
                        if (tExtension == ".cs" || tExtension == ".meta") continue;
                        string tName = tFile.Substring(tFolder.Length + 1);
                        tName = tName.Substring(0, tName.Length - tExtension.Length).Replace('\\', '/');
                        if (!sFiles.ContainsKey(tName)) sFiles[tName] = tFile;
                    }
                }
                return sFiles;
            }
        }

        /// <summary>The asset at that path (relative to a Resources folder, without extension), or null.</summary>
        public static Object Load(string path)
        {
            string tFile;
            if (path == null || !Files.TryGetValue(path, out tFile)) return null;
            byte[] tBytes = File.ReadAllBytes(tFile);
            Object tAsset;
            switch (Path.GetExtension(tFile).ToLowerInvariant())
            {
                case ".png":
                case ".jpg":
                case ".jpeg":
                    Texture2D tTexture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
                    tTexture.LoadImage(tBytes);
                    tAsset = tTexture;
                    break;
                case ".wav":
                case ".ogg":
                case ".mp3":
                    tAsset = new AudioClip { mLength = AudioClip.LengthOf(tBytes) };
                    break;
                default:
                    tAsset = new TextAsset { mBytes = tBytes };
                    break;
            }
            tAsset.name = Path.GetFileName(path);
            return tAsset;
        }

        /// <summary>Nothing is cached here beyond each Load's result; the operation is done at once.</summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    public enum ScreenOrientation
    {
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5,
    }

    /// <summary>A screen of settable size (SetResolution), 1136x640 landscape at PlayerLoop.Dpi by default.</summary>
    public sealed class Screen
    {
        static int sWidth = 1136;
        static int sHeight = 640;

        public static int width { get { return sWidth; } }
        public static int height { get { return sHeight; } }
        public static float dpi { get { return PlayerLoop.Dpi; } }
        static ScreenOrientation sOrientation = ScreenOrientation.LandscapeLeft;

        /// <summary>The screen's orientation; setting AutoRotation leaves it as it is.</summary>
        public static ScreenOrientation orientation
        {
            get { return sOrientation; }
            set { if (value != ScreenOrientation.AutoRotation) sOrientation = value; }
        }
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }

        /// <summary>
        /// fullscreen is ignored here, unlike Unity, which also switches the window mode; only
        /// width and height change.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            sWidth = width;
            sHeight = height;
        }

        internal static void Reset()
        {
            sWidth = 1136;
            sHeight = 640;
            sOrientation = ScreenOrientation.LandscapeLeft;
        }
    }

    public enum DeviceType
    {
        Desktop = 3,
    }

    /// <summary>The machine the stand-in runs on.</summary>
    public sealed class SystemInfo
    {
        public static string deviceModel { get { return "PC"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
        /// <summary>
        /// A name made from the machine and user names, unlike Unity, which returns an opaque id of
        /// the device.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return Environment.MachineName + "-" + Environment.UserName; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static string processorType { get { return Environment.Is64BitProcess ? "x86_64" : "x86"; } }
        /// <summary>
        /// Memory size and the graphics memory, fill rate and shader level are fixed at 0 here,
        /// unlike Unity, which reports the device's own figures.
        /// </summary>
        public static int systemMemorySize { get { return 0; } }
        public static string graphicsDeviceName { get { return "None"; } }
        public static int graphicsMemorySize { get { return 0; } }
        public static int graphicsPixelFillrate { get { return 0; } }
        public static int graphicsShaderLevel { get { return 0; } }
    }
}
