// Stand-in for Alsanor's error analytics (Alsanor.Services.ErrorAnalytics): nothing is sent; once initialised, every exception
// logged through Unity's log (LogType.Exception) is parsed and handed to the game's exception callback.
using System;
using UnityEngine;

namespace Alsanor.Services.ErrorAnalytics
{
    public class ParsedException
    {
        public string errorClass = "", errorMessage = "", stackTrace = "";

        /// <summary>Splits Unity's "Class: message" log line.</summary>
        public static ParsedException Parse(string condition, string stackTrace)
        {
            condition = condition ?? "";
            int i = condition.IndexOf(": ", StringComparison.Ordinal);
            return new ParsedException
            {
                errorClass = i > 0 ? condition.Substring(0, i) : condition,
                errorMessage = i > 0 ? condition.Substring(i + 2) : "",
                stackTrace = stackTrace ?? ""
            };
        }
    }

    public static class ErrorAnalytics
    {
        static Action<ParsedException> callback;
        static bool initialized, reporting;
        public static string Tag { get; private set; }
        public static string DeviceId { get; private set; }
        public static string UserId { get; private set; }
        public static int StartCount { get; private set; }

        public static void Init(string tag, int timeOut, bool treatZeroErrorCodesAsException)
        {
            Tag = tag;
            if (initialized) return;
            initialized = true;
            Application.logMessageReceived += OnLog;
        }

        public static void SetExceptionCallback(Action<ParsedException> exceptionCallback) { callback = exceptionCallback; }
        public static void NotifyStart() { StartCount++; }
        public static void UpdateSbsInfo(string deviceId, string userId) { DeviceId = deviceId; UserId = userId; }

        static void OnLog(string condition, string stackTrace, LogType type)
        {
            if (type != LogType.Exception || callback == null || reporting) return;
            reporting = true; // an exception logged while the callback runs is not reported again
            try { callback(ParsedException.Parse(condition, stackTrace)); }
            catch (Exception e) { Console.Error.WriteLine("[ErrorAnalytics] exception callback failed: " + e); }
            finally { reporting = false; }
        }
    }

    /// <summary>The library's logging front: writes to Unity's log.</summary>
    public static class Log
    {
        public static void Warning(string message) => Debug.LogWarning(message);
    }
}
