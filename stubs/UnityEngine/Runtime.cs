// Engine stand-in: Time, Input, Application, Debug, Screen, SystemInfo, PlayerPrefs, the attributes and enums.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }

    public static class Time
    {
        static float s_Time, s_DeltaTime, s_UnscaledDeltaTime, s_Realtime;
        static int s_FrameCount;

        public static float time { get { return s_Time; } }
        public static float deltaTime { get { return s_DeltaTime; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
        /// <summary>
        /// Returns the raw deltaTime with no smoothing, unlike Unity, which averages it over recent
        /// frames.
        /// </summary>
        public static float smoothDeltaTime { get { return s_DeltaTime; } }
        public static float realtimeSinceStartup { get { return s_Realtime; } }
        public static int frameCount { get { return s_FrameCount; } }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Equal to time here, whereas Unity's fixedTime advances in steps of fixedDeltaTime.
        /// </summary>
        public static float fixedTime { get { return s_Time; } }
        public static float maximumDeltaTime { get; set; } = 0.333f;
        /// <summary>
        /// Stored but not read by Advance, whereas in Unity a nonzero value makes time advance by a
        /// fixed 1/captureFramerate each frame.
        /// </summary>
        public static int captureFramerate { get; set; }

        internal static void Advance(float realDelta)
        {
            s_FrameCount++;
            s_Realtime += realDelta;
            s_UnscaledDeltaTime = Mathf.Min(realDelta, maximumDeltaTime);
            s_DeltaTime = s_UnscaledDeltaTime * timeScale;
            s_Time += s_DeltaTime;
        }

        internal static void Reset()
        {
            s_Time = s_DeltaTime = s_UnscaledDeltaTime = 0f;
            s_FrameCount = 0;
            timeScale = 1f;
        }
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279,
        PageUp = 280, PageDown = 281, F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290,
        F10 = 291, F11 = 292, F12 = 293, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        RightAlt = 307, LeftAlt = 308, Menu = 319, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_QueuedDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_QueuedUp = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }
        public static bool multiTouchEnabled { get; set; }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
        public static Vector3 acceleration { get { return Vector3.zero; } }
        /// <summary>
        /// Always empty in this stub, whereas Unity gives the characters typed this frame.
        /// </summary>
        public static string inputString { get { return string.Empty; } }
        public static bool anyKey { get { return s_Held.Count > 0; } }
        public static bool anyKeyDown { get { return s_Down.Count > 0; } }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        /// <summary>
        /// Every axis name gives 0 here, even one never defined, whereas Unity throws an
        /// ArgumentException for an undefined axis.
        /// </summary>
        public static float GetAxis(string axisName) { return 0f; }
        public static float GetAxisRaw(string axisName) { return 0f; }
        /// <summary>
        /// Every button name gives false here, and an undefined name does not throw as it does in
        /// Unity.
        /// </summary>
        public static bool GetButton(string buttonName) { return false; }
        public static bool GetButtonDown(string buttonName) { return false; }
        public static bool GetButtonUp(string buttonName) { return false; }

        /// <summary>Host: a key (or mouse button) goes down at the next frame.</summary>
        public static void SimulateKeyDown(KeyCode key) { s_QueuedDown.Add(key); }

        /// <summary>Host: a key (or mouse button) comes up at the next frame.</summary>
        public static void SimulateKeyUp(KeyCode key) { s_QueuedUp.Add(key); }

        /// <summary>Host: the pointer moves to a screen position.</summary>
        public static void SimulateMouse(Vector3 position) { mousePosition = position; }

        internal static void BeginFrame()
        {
            foreach (KeyCode k in s_QueuedDown) { s_Down.Add(k); s_Held.Add(k); }
            s_QueuedDown.Clear();
            foreach (KeyCode k in s_QueuedUp) { if (s_Held.Remove(k)) s_Up.Add(k); }
            s_QueuedUp.Clear();
        }

        internal static void EndFrame() { s_Down.Clear(); s_Up.Clear(); }

        internal static void Reset() { s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); s_QueuedDown.Clear(); s_QueuedUp.Clear(); }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
        WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public sealed class AsyncOperation : YieldInstruction
    {
        bool m_Done;
        public bool isDone { get { return m_Done; } }
        /// <summary>
        /// Only 0 or 1 here, with no progress in between, unlike Unity's load progress.
        /// </summary>
        public float progress { get { return m_Done ? 1f : 0f; } }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;
        internal void Complete() { m_Done = true; }
    }

    public static class Application
    {
        internal static string s_LoadedLevelName = string.Empty;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static readonly List<LogCallback> s_LogCallbacks = new List<LogCallback>();

        /// <summary>The folder the host gives the program for its data.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (string.IsNullOrEmpty(EnginePaths.PersistentDataPath))
                    EnginePaths.PersistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin-data");
                Directory.CreateDirectory(EnginePaths.PersistentDataPath);
                return EnginePaths.PersistentDataPath;
            }
        }

        /// <summary>The program's own folder, where the chat log writes: the data folder, so that no run writes into the sources.</summary>
        public static string dataPath { get { return persistentDataPath; } }
        public static string streamingAssetsPath { get { return Path.Combine(EnginePaths.ResourcesPath, "StreamingAssets"); } }
        public static string temporaryCachePath { get { return Path.Combine(persistentDataPath, "cache"); } }
        /// <summary>
        /// Always LinuxPlayer whatever the host, whereas Unity reports the platform it runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return false; } }
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static string version { get { return "1.0"; } }
        public static string unityVersion { get { return "4.6.0"; } }
        /// <summary>
        /// Fixed here, whereas Unity reports the device's actual network state.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static string loadedLevelName { get { return s_LoadedLevelName; } }
        public static int loadedLevel { get { return EngineHost.LevelNames.IndexOf(s_LoadedLevelName); } }
        public static int levelCount { get { return EngineHost.LevelNames.Count; } }
        public static bool isLoadingLevel { get { return EngineHost.PendingLevel != null; } }

        public static void LoadLevel(string name) { EngineHost.RequestLevel(name); }
        public static void LoadLevel(int index) { EngineHost.RequestLevel(EngineHost.LevelNames[index]); }
        public static AsyncOperation LoadLevelAsync(string levelName) { return EngineHost.RequestLevel(levelName); }
        public static AsyncOperation LoadLevelAsync(int index) { return EngineHost.RequestLevel(EngineHost.LevelNames[index]); }
        public static void Quit() { EngineHost.QuitRequested = true; }
        /// <summary>
        /// Only logs the URL, whereas Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        /// <summary>
        /// Writes no file, unlike Unity, which saves a screenshot under the given name.
        /// </summary>
        public static void CaptureScreenshot(string filename) { }
        public static void RegisterLogCallback(LogCallback handler)
        {
            s_LogCallbacks.Clear();
            if (handler != null) s_LogCallbacks.Add(handler);
        }
        public static void RegisterLogCallbackThreaded(LogCallback handler) { RegisterLogCallback(handler); }
    }

    /// <summary>Folders that the host and the tests give the engine: resources and the data folder.</summary>
    public static class EnginePaths
    {
        static string s_Resources;

        /// <summary>The folder that Resources.Load reads: src/Resources, found upwards from the working and program folders.</summary>
        public static string ResourcesPath
        {
            get
            {
                if (s_Resources == null)
                {
                    foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                        for (DirectoryInfo d = new DirectoryInfo(start); d != null && s_Resources == null; d = d.Parent)
                        {
                            string candidate = Path.Combine(d.FullName, "src", "Resources");
                            if (Directory.Exists(candidate)) s_Resources = candidate;
                        }
                    if (s_Resources == null) s_Resources = Path.Combine(Directory.GetCurrentDirectory(), "Resources");
                }
                return s_Resources;
            }
            set { s_Resources = value; }
        }

        public static string PersistentDataPath;
    }

    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }

        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            string line = (type == LogType.Log ? "" : type + ": ") + text.Replace("\r", "").Replace("\n", " ");
            Console.WriteLine(line);
            // Callbacks get an empty stack trace here, whereas Unity passes the trace of the log
            // call.
            foreach (Application.LogCallback cb in Application.s_LogCallbacks.ToArray()) cb(text, string.Empty, type);
        }

        public static void Log(object message) { Write(LogType.Log, message); }
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
        public static void LogException(Exception exception, Object context) { Write(LogType.Exception, exception); }
        public static void Break() { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

    public static class Screen
    {
        public static int width { get; internal set; } = 960;
        public static int height { get; internal set; } = 640;
        /// <summary>
        /// A fixed 160 here rather than the display's real density.
        /// </summary>
        public static float dpi { get { return 160f; } }
        public static bool fullScreen { get; set; }
        public static int sleepTimeout { get; set; }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "standin-" + Environment.MachineName; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static string deviceModel { get { return "PC"; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        /// <summary>
        /// A fixed 4096 here, like the graphics values below, rather than the machine's real memory
        /// as Unity reports it.
        /// </summary>
        public static int systemMemorySize { get { return 4096; } }
        public static int graphicsMemorySize { get { return 512; } }
        public static string graphicsDeviceName { get { return "none"; } }
    }

    /// <summary>Keys and values kept in a file in the data folder.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Values;
        static string s_LoadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                string path = FilePath;
                if (s_Values == null || s_LoadedFrom != path)
                {
                    s_Values = new Dictionary<string, string>();
                    s_LoadedFrom = path;
                    if (File.Exists(path))
                        foreach (string line in File.ReadAllLines(path))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) s_Values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                        }
                }
                return s_Values;
            }
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> kv in Values) lines.Add(Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value));
            File.WriteAllLines(FilePath, lines);
        }

        /// <summary>
        /// Every set writes the whole file at once, whereas Unity keeps changes in memory until
        /// Save or a normal quit.
        /// </summary>
        static void Set(string key, string value) { Values[key] = value; Save(); }

        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            string v; int r;
            // Any stored text that parses as an int is returned, so a key written with
            // SetString("5") reads back as 5, whereas Unity keeps each key's type and gives the
            // default for a string key.
            return Values.TryGetValue(key, out v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out r) ? r : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, string.Empty); }
        public static string GetString(string key, string defaultValue) { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    // ---- attributes ----

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public readonly string tooltip;
        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { componentMenu = menuName; }
        public AddComponentMenu(string menuName, int order) { componentMenu = menuName; }
        public string componentMenu { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        /// <summary>
        /// The menu name is dropped here, whereas Unity's ContextMenu keeps it as menuItem.
        /// </summary>
        public ContextMenu(string name) { }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RPC : Attribute { }
}
