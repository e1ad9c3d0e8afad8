// Stand-in for the Fyber ads SDK (FyberPlugin): starts, but no ad is ever available (every request answers AdNotAvailable).
using System;

namespace FyberPlugin
{
    public enum AdFormat { REWARDED_VIDEO, INTERSTITIAL, OFFER_WALL, BANNER }
    public enum AdStatus { OK, Error }

    public class Ad
    {
        public AdFormat AdFormat { get; }
        /// <summary>
        /// Shows nothing, where the SDK plays the ad.
        /// </summary>
        public void Start() { }
    }

    public class AdResult
    {
        public AdFormat AdFormat { get; set; }
        public AdStatus Status { get; set; }
        public string Message { get; set; }
    }

    public class RequestError { public string Description { get; set; } }
    public class VirtualCurrencyResponse { public string CurrencyId { get; set; } public string CurrencyName { get; set; } public double DeltaOfCoins { get; set; } }
    public class VirtualCurrencyErrorResponse { public string Type { get; set; } public string Code { get; set; } public string Message { get; set; } }

    public static class FyberCallback
    {
        public static event Action<Ad> AdAvailable, AdStarted;
        public static event Action<AdFormat> AdNotAvailable;
        public static event Action<RequestError> RequestFail;
        public static event Action<AdResult> AdFinished;
        public static event Action<string> NativeError;
        public static event Action<VirtualCurrencyResponse> VirtualCurrencySuccess;
        public static event Action<VirtualCurrencyErrorResponse> VirtualCurrencyError;
        internal static void RaiseAdNotAvailable(AdFormat format) => AdNotAvailable?.Invoke(format);
    }

    public class Settings
    {
        public Settings NotifyUserOnReward(bool notify) => this;
        public Settings NotifyUserOnCompletion(bool notify) => this;
    }

    public class Fyber
    {
        public string AppId, UserId, SecurityToken;
        public static Fyber With(string appId) => new Fyber { AppId = appId };
        public Fyber WithUserId(string userId) { UserId = userId; return this; }
        public Fyber WithSecurityToken(string token) { SecurityToken = token; return this; }
        public Settings Start() => new Settings();
    }

    public class VirtualCurrencyRequester
    {
        public static VirtualCurrencyRequester Create() => new VirtualCurrencyRequester();
        public VirtualCurrencyRequester NotifyUserOnReward(bool notify) => this;
    }

    public class RewardedVideoRequester
    {
        public static RewardedVideoRequester Create() => new RewardedVideoRequester();
        public RewardedVideoRequester NotifyUserOnCompletion(bool notify) => this;
        public RewardedVideoRequester WithVirtualCurrencyRequester(VirtualCurrencyRequester requester) => this;
        /// <summary>
        /// No request is sent, unlike the SDK: AdNotAvailable is raised at once, inside this call,
        /// so AdAvailable and the other FyberCallback events are never raised.
        /// </summary>
        public void Request() => FyberCallback.RaiseAdNotAvailable(AdFormat.REWARDED_VIDEO);
    }
}
