// Stand-in for Unity's Time (a simulated clock), Application, Debug (log routed to Application.logMessageReceived),
// SystemInfo and the inspector attributes the game uses.
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameTime = 1f / 60f;
        internal static double _time, _unscaled, _fixedTime;
        internal static float _dt, _udt;
        internal static bool _inFixed;
        public static float time => (float)(_inFixed ? _fixedTime : _time);
        public static float deltaTime => _inFixed ? fixedDeltaTime : _dt;
        public static float unscaledTime => (float)_unscaled;
        public static float unscaledDeltaTime => _udt;
        /// <summary>
        /// Reads the simulated unscaled clock, not the wall-clock time Unity reports.
        /// </summary>
        public static float realtimeSinceStartup => (float)_unscaled;
        public static float fixedTime => (float)_fixedTime;
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        internal static void BeginFrame()
        {
            frameCount++;
            // Every frame moves the clock on by exactly 1/60 s, scaled by timeScale for deltaTime,
            // whatever real time passed. Unity instead measures the length of each frame.
            _udt = FrameTime; _dt = FrameTime * timeScale;
            _unscaled += _udt; _time += _dt;
        }
        internal static void Reset() { _time = _unscaled = _fixedTime = 0; _dt = _udt = 0; frameCount = 0; timeScale = 1; fixedDeltaTime = 0.02f; _inFixed = false; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum RuntimePlatform { Android = 11, IPhonePlayer = 8 }
    public enum SystemLanguage { English = 10, Italian = 21 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void Log(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);

        /// <summary>
        /// isEditor, platform and systemLanguage return fixed values here, unlike Unity, which
        /// reports the device it runs on.
        /// </summary>
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        public static string version { get; set; } = "1.0.0";
        public static string identifier { get; set; } = "com.alsanor.spiritbubbles";
        public static string dataPath => EngineLoop.DataPath ?? AppContext.BaseDirectory;
        public static string persistentDataPath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("SPIRITBUBBLES_DATA_DIR");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Path.GetTempPath(), "SpiritBubbles");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL " + url); // the device opens it: shown in the log
        /// <summary>
        /// Only sets a flag for the host to read, where Unity's player would quit.
        /// </summary>
        public static void Quit() => EngineLoop.QuitRequested = true;
        /// <summary>
        /// Writes no file, unlike Unity, which saves a screenshot.
        /// </summary>
        public static void CaptureScreenshot(string filename) { }
    }

    public static class Debug
    {
        static void Emit(object message, LogType type) => Application.Log(message?.ToString() ?? "Null", new StackTrace(2, false).ToString(), type);
        public static void Log(object message) => Emit(message, LogType.Log);
        public static void Log(object message, Object context) => Emit(message, LogType.Log);
        public static void LogWarning(object message) => Emit(message, LogType.Warning);
        public static void LogWarning(object message, Object context) => Emit(message, LogType.Warning);
        public static void LogError(object message) => Emit(message, LogType.Error);
        public static void LogError(object message, Object context) => Emit(message, LogType.Error);
        public static void LogException(Exception exception) => Application.Log($"{exception.GetType().Name}: {exception.Message}", exception.StackTrace ?? "", LogType.Exception);
        public static void LogException(Exception exception, Object context) => LogException(exception);
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0, bool depthTest = true) { }
    }

    public static class SystemInfo
    {
        public static string deviceModel => "StandIn";
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class SelectionBase : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
    }
}
