// Stand-in for the Facebook Unity SDK (Facebook.Unity): initialises, but nobody is ever logged in; logins answer cancelled, graph calls answer with an error.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }
    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
    public interface IGraphResult : IResult { UnityEngine.Texture2D Texture { get; } }

    class Result : ILoginResult, IGraphResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary => null;
        public string RawResult => null;
        public bool Cancelled { get; set; }
        public AccessToken AccessToken => null;
        public UnityEngine.Texture2D Texture => null;
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken => null;
        public string UserId { get; }
        public string TokenString { get; }
    }

    public class FacebookException : Exception
    {
        public FacebookException(string message) : base(message) { }
    }

    public static class FacebookSettings
    {
        public static string AppId => FB.AppId;
    }

    public static class FB
    {
        public static string AppId { get; private set; }
        public static bool IsInitialized { get; private set; }
        /// <summary>
        /// Always false in this stub, unlike the SDK, which reports whether a user is logged in.
        /// </summary>
        public static bool IsLoggedIn => false;

        public static void Init(string appId, bool cookie = true, bool logging = true, bool status = true, bool xfbml = false,
            bool frictionlessRequests = true, string authResponse = null, string javascriptSDKLocale = "en_US",
            HideUnityDelegate onHideUnity = null, InitDelegate onInitComplete = null)
        {
            AppId = appId;
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { }
        public static void LogOut() { }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            // No login dialog is shown, unlike the SDK: the callback gets a cancelled result at
            // once, inside this call.
            callback?.Invoke(new Result { Cancelled = true });
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            // No Graph API request is made: every query answers with this error.
            callback?.Invoke(new Result { Error = "Not logged in" });
        }
    }
}
