// Stand-in for Unity's engine API (Debug, logging, Application, PlayerPrefs, Screen, SystemInfo, QualitySettings, Handheld), written for this project.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public interface ILogHandler
    {
        void LogFormat(LogType logType, Object context, string format, params object[] args);
        void LogException(Exception exception, Object context);
    }

    public interface ILogger : ILogHandler
    {
        ILogHandler logHandler { get; set; }
        bool logEnabled { get; set; }
        LogType filterLogType { get; set; }
        bool IsLogTypeAllowed(LogType logType);
        void Log(LogType logType, object message);
        void Log(LogType logType, object message, Object context);
        void Log(LogType logType, string tag, object message);
        void Log(LogType logType, string tag, object message, Object context);
        void Log(object message);
        void Log(string tag, object message);
        void Log(string tag, object message, Object context);
        void LogWarning(string tag, object message);
        void LogWarning(string tag, object message, Object context);
        void LogError(string tag, object message);
        void LogError(string tag, object message, Object context);
        void LogFormat(LogType logType, string format, params object[] args);
        void LogException(Exception exception);
    }

    public class Logger : ILogger
    {
        public Logger(ILogHandler logHandler) { this.logHandler = logHandler; logEnabled = true; filterLogType = LogType.Log; }
        public ILogHandler logHandler { get; set; }
        public bool logEnabled { get; set; }
        public LogType filterLogType { get; set; }
        public bool IsLogTypeAllowed(LogType t) => logEnabled && (t == LogType.Exception || filterLogType == LogType.Exception || t <= filterLogType);
        static string S(object m) => m == null ? "Null" : m.ToString();
        void Emit(LogType t, string text, Object ctx) { if (IsLogTypeAllowed(t)) logHandler.LogFormat(t, ctx, "{0}", text); }
        public void Log(LogType logType, object message) => Emit(logType, S(message), null);
        public void Log(LogType logType, object message, Object context) => Emit(logType, S(message), context);
        public void Log(LogType logType, string tag, object message) => Emit(logType, tag + ": " + S(message), null);
        public void Log(LogType logType, string tag, object message, Object context) => Emit(logType, tag + ": " + S(message), context);
        public void Log(object message) => Emit(LogType.Log, S(message), null);
        public void Log(string tag, object message) => Emit(LogType.Log, tag + ": " + S(message), null);
        public void Log(string tag, object message, Object context) => Emit(LogType.Log, tag + ": " + S(message), context);
        public void LogWarning(string tag, object message) => Emit(LogType.Warning, tag + ": " + S(message), null);
        public void LogWarning(string tag, object message, Object context) => Emit(LogType.Warning, tag + ": " + S(message), context);
        public void LogError(string tag, object message) => Emit(LogType.Error, tag + ": " + S(message), null);
        public void LogError(string tag, object message, Object context) => Emit(LogType.Error, tag + ": " + S(message), context);
        public void LogFormat(LogType logType, string format, params object[] args) { if (IsLogTypeAllowed(logType)) logHandler.LogFormat(logType, null, format, args); }
        public void LogFormat(LogType logType, Object context, string format, params object[] args) { if (IsLogTypeAllowed(logType)) logHandler.LogFormat(logType, context, format, args); }
        public void LogException(Exception exception) { if (logEnabled) logHandler.LogException(exception, null); }
        public void LogException(Exception exception, Object context) { if (logEnabled) logHandler.LogException(exception, context); }
    }

    // Where every log line goes: standard output (one line each), the captured list and Application.logMessageReceived.
    public static class LogCapture
    {
        public static bool EchoToConsole = true;
        public static readonly List<string> Lines = new List<string>();
        public static int MaxLines = 100000;
        public static event Action<LogType, string> Logged;

        internal static void Write(LogType type, string message, string stack)
        {
            string prefix = type == LogType.Log ? "" : type + ": ";
            string line = prefix + (message ?? "").Replace("\r", "").Replace("\n", "\\n");
            lock (Lines)
            {
                if (Lines.Count >= MaxLines) Lines.RemoveAt(0);
                Lines.Add(line);
            }
            if (EchoToConsole) { Console.Out.WriteLine(line); if (type == LogType.Exception && !string.IsNullOrEmpty(stack)) Console.Error.WriteLine(stack); }
            Logged?.Invoke(type, message);
            Application.RaiseLog(message, stack ?? "", type);
        }
        public static void Clear() { lock (Lines) Lines.Clear(); }
    }

    internal sealed class DefaultLogHandler : ILogHandler
    {
        public void LogFormat(LogType logType, Object context, string format, params object[] args)
        {
            string text;
            try { text = args == null || args.Length == 0 ? format : string.Format(CultureInfo.InvariantCulture, format, args); }
            catch (FormatException) { text = format; }
            LogCapture.Write(logType, text, Environment.StackTrace);
        }
        public void LogException(Exception e, Object context) => LogCapture.Write(LogType.Exception, e.GetType().FullName + ": " + e.Message, e.StackTrace);
    }

    public static class Debug
    {
        static readonly Logger logger = new Logger(new DefaultLogHandler());
        public static ILogger unityLogger => logger;
        /// <summary>
        /// Reads the GAME_DEBUG_BUILD environment variable and is true only for the exact value
        /// "1"; Unity reports whether the player is a development build.
        /// </summary>
        public static bool isDebugBuild => Environment.GetEnvironmentVariable("GAME_DEBUG_BUILD") == "1";
        public static bool developerConsoleVisible { get; set; }
        static string S(object m) => m == null ? "Null" : m.ToString();
        public static void Log(object message) => logger.Log(LogType.Log, message);
        public static void Log(object message, Object context) => logger.Log(LogType.Log, message, context);
        public static void LogFormat(string format, params object[] args) => logger.LogFormat(LogType.Log, format, args);
        public static void LogFormat(Object context, string format, params object[] args) => logger.LogFormat(LogType.Log, context, format, args);
        public static void LogWarning(object message) => logger.Log(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => logger.Log(LogType.Warning, message, context);
        public static void LogWarningFormat(string format, params object[] args) => logger.LogFormat(LogType.Warning, format, args);
        public static void LogWarningFormat(Object context, string format, params object[] args) => logger.LogFormat(LogType.Warning, context, format, args);
        public static void LogError(object message) => logger.Log(LogType.Error, message);
        public static void LogError(object message, Object context) => logger.Log(LogType.Error, message, context);
        public static void LogErrorFormat(string format, params object[] args) => logger.LogFormat(LogType.Error, format, args);
        public static void LogErrorFormat(Object context, string format, params object[] args) => logger.LogFormat(LogType.Error, context, format, args);
        public static void LogException(Exception exception) => logger.LogException(exception, null);
        public static void LogException(Exception exception, Object context) => logger.LogException(exception, context);
        public static void LogAssertion(object message) => logger.Log(LogType.Assert, message);
        public static void Assert(bool condition) { if (!condition) logger.Log(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) logger.Log(LogType.Assert, message); }
        public static void Assert(bool condition, string message) { if (!condition) logger.Log(LogType.Assert, message); }
        public static void AssertFormat(bool condition, string format, params object[] args) { if (!condition) logger.LogFormat(LogType.Assert, format, args); }
        /// <summary>
        /// DrawLine, DrawRay, Break and ClearDeveloperConsole have empty bodies here; in Unity the
        /// first two draw in the Scene view and Break pauses the editor.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f, bool depthTest = true) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f, bool depthTest = true) { }
        public static void Break() { }
        public static void ClearDeveloperConsole() { }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew,
        Icelandic = 19, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
    }
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public delegate void LowMemoryCallback();
        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        public static event LowMemoryCallback lowMemory;
        public static event Action quitting;
        public static event Func<bool> wantsToQuit;
        public static event Action<bool> focusChanged;

        [ThreadStatic] static bool inLogCallback;
        internal static void RaiseLog(string condition, string stack, LogType type)
        {
            if (inLogCallback) return;
            inLogCallback = true;
            // Both events are raised on the thread that logged; in Unity, logMessageReceived is
            // raised only on the main thread.
            try { logMessageReceived?.Invoke(condition, stack, type); logMessageReceivedThreaded?.Invoke(condition, stack, type); }
            catch (Exception e) { if (LogCapture.EchoToConsole) Console.Out.WriteLine("Exception: in log callback: " + e.Message); }
            finally { inLogCallback = false; }
        }

        /// <summary>
        /// Comes from the GAME_DATA_DIR environment variable, or a data folder under the working
        /// directory, and the folder is created on each read; Unity picks a fixed per-platform
        /// location.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "data");
                dir = Path.GetFullPath(dir);
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        // The game's own (read-only) data beside the program; persistentDataPath is the writable one.
        public static string dataPath => Path.Combine(AppContext.BaseDirectory, "Assets");
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        public static string temporaryCachePath { get { var d = Path.Combine(persistentDataPath, "cache"); Directory.CreateDirectory(d); return d; } }
        public static string consoleLogPath => "";
        /// <summary>
        /// Settable and Android by default, so isMobilePlatform is true unless it is changed;
        /// Unity's platform is read-only and reports the real one.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
        public static bool isConsolePlatform => false;
        public static bool isFocused => true;
        public static bool runInBackground { get; set; }
        public static string version { get; set; } = "1.0.0";
        public static string identifier { get; set; } = "com.example.game";
        public static string bundleIdentifier => identifier;
        public static string productName { get; set; } = "Game";
        public static string companyName { get; set; } = "Example";
        public static string unityVersion => "2019.4.0f1";
        public static string absoluteURL => "";
        public static string buildGUID => "";
        public static string cloudProjectId => "";
        public static bool genuine => true;
        public static int targetFrameRate { get; set; } = 60;
        public static ThreadPriority backgroundLoadingPriority { get; set; }
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// Settable, with Japanese by default; Unity reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.Japanese;
        /// <summary>
        /// Only logs the URL; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
        public static void Quit() => Quit(0);
        /// <summary>
        /// Ignores exitCode and never asks wantsToQuit handlers, unlike Unity, where a handler
        /// returning false cancels the quit.
        /// </summary>
        public static void Quit(int exitCode)
        {
            Debug.Log("Application.Quit");
            try { quitting?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
            EngineLoop.Quit();
        }
        public static bool CanStreamedLevelBeLoaded(string levelName) => true;
        public static void ExternalCall(string functionName, params object[] args) => Debug.Log("ExternalCall: " + functionName);
        public static void ExternalEval(string script) { }
        public static bool RequestAdvertisingIdentifierAsync(Action<string, bool, string> cb) => false;
        /// <summary>
        /// Completes at once without asking the user, and HasUserAuthorization stays false.
        /// </summary>
        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode) { var op = new AsyncOperation(); op.Complete(); return op; }
        public static bool HasUserAuthorization(UserAuthorization mode) => false;
    }
    public enum UserAuthorization { WebCam = 1, Microphone = 2 }

    /// <summary>
    /// Values live in playerprefs.json under persistentDataPath, and the whole file is rewritten
    /// after every set or delete, whereas Unity writes on Save or at quit; the file is read again
    /// whenever persistentDataPath changes, and a missing or unreadable file gives empty prefs.
    /// </summary>
    public static class PlayerPrefs
    {
        class Store { public Dictionary<string, string> strings { get; set; } = new(); public Dictionary<string, int> ints { get; set; } = new(); public Dictionary<string, float> floats { get; set; } = new(); }
        static Store store;
        static string loadedFrom;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");
        static Store S
        {
            get
            {
                var path = FilePath;
                if (store != null && loadedFrom == path) return store;
                loadedFrom = path;
                store = null;
                try { if (File.Exists(path)) store = JsonSerializer.Deserialize<Store>(File.ReadAllText(path)); } catch (Exception) { }
                store = store ?? new Store();
                return store;
            }
        }
        static void Changed() => Save();
        public static void SetString(string key, string value) { var s = S; s.ints.Remove(key); s.floats.Remove(key); s.strings[key] = value ?? ""; Changed(); }
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => S.strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) { var s = S; s.strings.Remove(key); s.floats.Remove(key); s.ints[key] = value; Changed(); }
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => S.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetFloat(string key, float value) { var s = S; s.strings.Remove(key); s.ints.Remove(key); s.floats[key] = value; Changed(); }
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => S.floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static bool HasKey(string key) { var s = S; return s.strings.ContainsKey(key) || s.ints.ContainsKey(key) || s.floats.ContainsKey(key); }
        public static void DeleteKey(string key) { var s = S; s.strings.Remove(key); s.ints.Remove(key); s.floats.Remove(key); Changed(); }
        public static void DeleteAll() { store = new Store(); loadedFrom = FilePath; Changed(); }
        public static void Save()
        {
            var s = S;
            try { File.WriteAllText(FilePath, JsonSerializer.Serialize(s, new JsonSerializerOptions { WriteIndented = true })); }
            catch (Exception e) { Debug.LogWarning("PlayerPrefs save failed: " + e.Message); }
        }
        internal static void Forget() { store = null; loadedFrom = null; }
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }
    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }
    public struct Resolution { public int width { get; set; } public int height { get; set; } public int refreshRate { get; set; } }

    public static class Screen
    {
        /// <summary>
        /// Settable properties with fixed defaults, where Unity reads them from the display;
        /// SetResolution below only stores the values, and the refresh-rate overload drops its
        /// rate.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static float dpi => 160f;
        public static bool fullScreen { get; set; } = true;
        public static FullScreenMode fullScreenMode { get; set; }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static int sleepTimeout { get; set; }
        public static Rect safeArea => new Rect(0, 0, width, height);
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        public static Resolution[] resolutions => new[] { currentResolution };
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; fullScreen = fullscreen; }
        public static void SetResolution(int w, int h, bool fullscreen, int preferredRefreshRate) => SetResolution(w, h, fullscreen);
        public static void SetResolution(int w, int h, FullScreenMode mode) { width = w; height = h; fullScreenMode = mode; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }
    public static class SystemInfo
    {
        /// <summary>
        /// Fixed values apart from processorCount, which is the host's; Unity reports the actual
        /// device.
        /// </summary>
        public static string deviceUniqueIdentifier => "00000000000000000000000000000000";
        public static string deviceModel => "StandIn";
        public static string deviceName => "StandIn";
        public static DeviceType deviceType => DeviceType.Handheld;
        public static string operatingSystem => "Android OS 10 / API-29";
        public static int systemMemorySize => 4096;
        public static int graphicsMemorySize => 1024;
        public static string graphicsDeviceName => "StandIn";
        public static int processorCount => Environment.ProcessorCount;
        public static int maxTextureSize => 4096;
        public static bool supportsGyroscope => false;
        public static bool SupportsTextureFormat(TextureFormat format) => true;
        public static bool SupportsRenderTextureFormat(RenderTextureFormat format) => true;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
        public static int antiAliasing { get; set; }
        /// <summary>
        /// Always 0, SetQualityLevel does nothing and names has one entry; Unity uses the project's
        /// quality levels.
        /// </summary>
        public static int GetQualityLevel() => 0;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { }
        public static string[] names => new[] { "Default" };
    }

    public static class Handheld
    {
        /// <summary>
        /// No vibration or indicator; PlayFullScreenMovie returns true without playing anything.
        /// </summary>
        public static void Vibrate() { }
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
        public static bool PlayFullScreenMovie(string path) => true;
    }

    /// <summary>
    /// No Java bridge: calls and field reads do nothing and give default values, where Unity calls
    /// into Java through JNI.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) => default;
        public void Call(string methodName, params object[] args) { }
        public T Get<T>(string fieldName) => default;
        public T GetStatic<T>(string fieldName) => default;
        public T CallStatic<T>(string methodName, params object[] args) => default;
        public void CallStatic(string methodName, params object[] args) { }
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }

    public static class GUIUtility
    {
        /// <summary>
        /// Kept in memory only; Unity reads and writes the system clipboard.
        /// </summary>
        public static string systemCopyBuffer { get; set; } = "";
        public static int hotControl { get; set; }
        public static int keyboardControl { get; set; }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
        public UnityException(string message, Exception inner) : base(message, inner) { }
    }
    public class MissingReferenceException : Exception { public MissingReferenceException() { } public MissingReferenceException(string m) : base(m) { } }
    public class MissingComponentException : Exception { public MissingComponentException() { } public MissingComponentException(string m) : base(m) { } }
    public class UnassignedReferenceException : Exception { public UnassignedReferenceException() { } public UnassignedReferenceException(string m) : base(m) { } }
}
