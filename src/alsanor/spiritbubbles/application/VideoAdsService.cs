/*
 * Manages rewarded video ads through the Fyber plugin as a state machine. Init starts the SDK with
 * the user id from Authentication and keeps a device blacklist. Refresh requests a rewarded video
 * together with a virtual currency request, and ShowAd plays the cached ad once and remembers a
 * reward callback. SDK callbacks, subscribed while the component is enabled, move _state, and each
 * actual change is dispatched on VideoAdsStatusUpdatedSignal. Every public entry point except
 * GetState returns at once when the videoAds feature flag is off.
 */
using System.Collections.Generic;
using FyberPlugin;
using UnityEngine;
using static Alsanor.Services.SBS;
using Alsanor.Signals;

namespace alsanor.spiritbubbles.application
{
    public class VideoAdsService : MonoBehaviour, IVideoAdsService
    {
        // Video Network Constant
        private const string APP_ID = "YOUR_FYBER_APP_ID";

        private const string SECURITY_TOKEN = "YOUR_FYBER_SECURITY_TOKEN";

        // Video
        private const string RESULT_CLOSE_FINISHED = "CLOSE_FINISHED";
        private const string RESULT_CLOSE_ABORTED = "CLOSE_ABORTED";
        private const string RESULT_ERROR = "ERROR";
        /// <summary>
        /// The buffered native error messages are logged once the counter exceeds this, i.e. on the
        /// sixth error since the last flush.
        /// </summary>
        private const int FYBER_NATIVE_EXCEPTION_AMOUNT_FLUSH = 5;

        public enum State
        {
            Idle,
            RefreshingOffers,
            OffersAvailable,
            OffersUnavailable,
            EngagingOffer,
            AbortedOffer,
            CompletedOffer,
            RequestingCurrency,
            AwardedCurrency,
            Error,
            DeviceBlacklisted
        }

        public Signal<State> VideoAdsStatusUpdatedSignal { get { return _videoAdsStatusUpdatedSignal; } }

        private Signal<State> _videoAdsStatusUpdatedSignal = new Signal<State>();
        private Settings _settings = null;
        private Ad _videoAd = null;
        /// <summary>
        /// Starts as Idle, the enum's first member, so the SetState(Idle) call in Init dispatches
        /// nothing on a fresh instance.
        /// </summary>
        private State _state;
        private List<string> _deviceBlacklist = null;
        private System.Action<string, int> _onReward;
        private int _fyberNativeExceptionCounter = 0;
        private string _fyberNativeExceptionsMessages = string.Empty;

        /// <summary>
        /// Subscriptions mirror OnDisable one for one, so a disabled component receives no SDK
        /// callbacks; any new handler must be added to both.
        /// </summary>
        private void OnEnable()
        {
            FyberCallback.AdAvailable += OnAdAvailable;
            FyberCallback.AdNotAvailable += OnAdNotAvailable;
            FyberCallback.RequestFail += OnRequestFail;
            FyberCallback.AdStarted += OnAdStarted;
            FyberCallback.AdFinished += OnAdFinished;
            FyberCallback.NativeError += OnNativeError;
            FyberCallback.VirtualCurrencySuccess += OnCurrencyResponse;
            FyberCallback.VirtualCurrencyError += OnCurrencyErrorResponse;
        }

        private void OnDisable()
        {
            FyberCallback.AdAvailable -= OnAdAvailable;
            FyberCallback.AdNotAvailable -= OnAdNotAvailable;
            FyberCallback.RequestFail -= OnRequestFail;
            FyberCallback.AdStarted -= OnAdStarted;
            FyberCallback.AdFinished -= OnAdFinished;
            FyberCallback.NativeError -= OnNativeError;
            FyberCallback.VirtualCurrencySuccess -= OnCurrencyResponse;
            FyberCallback.VirtualCurrencyError -= OnCurrencyErrorResponse;
        }


        [Inject]
        public ConfigService _configService { private get; set; }

        /// <summary>
        /// Reads the blacklist from the injected config service, which must be set before this
        /// overload is called.
        /// </summary>
        public void Init()
        {
            Init(_configService.GetConfig<VideoAdsConfig>().deviceBlacklist);
        }

        public void Init(List<string> deviceBlacklist)
        {
            if (!FeatureFlagsContainer.Instance.videoAds)
            {
                return;
            }

            SBDebug.AddBreadcrumb("VIDEO ADS : INIT");
            SetState(State.Idle);
            _deviceBlacklist = deviceBlacklist;
            // Chains the app id, user id and security token into the SDK start call; the returned
            // settings then switch off the SDK's own reward and completion notifications.
            _settings = Fyber
                .With(APP_ID)
                .WithUserId(Authentication.GetUserContext().user_id)
                .WithSecurityToken(SECURITY_TOKEN)
                .Start();
            
            // A null result only logs an error; the state stays Idle, and later Refresh calls
            // still go ahead.
            if (_settings != null)
            {
                _settings.NotifyUserOnReward(false);
                _settings.NotifyUserOnCompletion(false);
            }
            else
            {
                SBDebug.LogError("VIDEO ADS : INITIALISATION FAILED");
            }
        }

        public void Refresh(bool shouldNotifyUserOnReward = false)
        {
            if (!FeatureFlagsContainer.Instance.videoAds)
            {
                return;
            }
            
            // Compares SystemInfo.deviceModel exactly against the list entries; a blacklisted
            // device never issues a request.
            if (_deviceBlacklist != null &&
                _deviceBlacklist.Contains(SystemInfo.deviceModel))
            {
                SBDebug.AddBreadcrumb("VIDEO ADS : DON'T SHOW VIDEO ADS BECAUSE " + SystemInfo.deviceModel + " IS BLACKLISTED");
                SetState(State.DeviceBlacklisted);

                return;
            }
            
            // Skips a new request while one is outstanding; any other state, including Error,
            // allows a retry.
            if (_state != State.RefreshingOffers)
            {
                SBDebug.AddBreadcrumb("VIDEO ADS : REFRESH USING DEVICE " + SystemInfo.deviceModel);

                SetState(State.RefreshingOffers);

                VirtualCurrencyRequester currencyRequester = VirtualCurrencyRequester.Create()
                                .NotifyUserOnReward(shouldNotifyUserOnReward);

                // Results come back through the FyberCallback handlers subscribed in OnEnable.
                RewardedVideoRequester.Create()
                                      .NotifyUserOnCompletion(shouldNotifyUserOnReward)
                                      .WithVirtualCurrencyRequester(currencyRequester)
                                      .Request();
            }
        }

        public void ShowAd(System.Action<string, int> onReward = null)
        {
            if (!FeatureFlagsContainer.Instance.videoAds)
            {
                return;
            }
            
            // Without a cached ad the call does nothing and onReward is dropped; once started, the
            // ad is cleared, so it plays only once and another Refresh is needed.
            if (_videoAd != null)
            {
                _onReward = onReward;
                _videoAd.Start();
                _videoAd = null;
            }
        }

        public State GetState()
        {
            return _state;
        }

        private void OnAdAvailable(Ad ad)
        {
            // Only rewarded videos are cached; other formats are ignored.
            if (ad.AdFormat == AdFormat.REWARDED_VIDEO)
            {
                _videoAd = ad;
                SetState(State.OffersAvailable);
            }
        }

        private void OnAdNotAvailable(AdFormat adFormat)
        {
            if (adFormat == AdFormat.REWARDED_VIDEO)
            {
                SetState(State.OffersUnavailable);
            }
        }

        private void OnRequestFail(RequestError error)
        {
            SBDebug.AddBreadcrumb("VIDEO ADS : REQUEST FAILED : " + error.Description);
            SetState(State.Error);
        }

        private void OnAdStarted(Ad ad)
        {
            if (ad.AdFormat == AdFormat.REWARDED_VIDEO)
            {
                SBDebug.AddBreadcrumb("VIDEO ADS : VIDEO AD STARTED");
            }
        }

        private void OnAdFinished(AdResult result)
        {
            if (result.AdFormat == AdFormat.REWARDED_VIDEO)
            {
                SBDebug.AddBreadcrumb("VIDEO ADS : AD FINISHED WITH RESULT : " + result.Message);

                // With OK status the message selects the outcome: CLOSE_FINISHED completes,
                // CLOSE_ABORTED aborts, and any other message counts as an error.
                if (result.Status == AdStatus.OK)
                {
                    switch (result.Message)
                    {
                        case RESULT_CLOSE_ABORTED:
                            SetState(State.AbortedOffer);
                            break;
                        case RESULT_CLOSE_FINISHED:
                            SetState(State.CompletedOffer);
                            break;
                        default:
                            SBDebug.AddBreadcrumb("VIDEO ADS : ERROR PLAYING VIDEO : " + result.Message);
                            SetState(State.Error);
                            break;
                    }
                }
                else
                {
                    SBDebug.LogError("VIDEO ADS : ERROR PLAYING VIDEO - {0}", result.Message);
                    SetState(State.Error);
                }
            }
        }

        private void OnCurrencyResponse(VirtualCurrencyResponse response)
        {
            string log = string.Format("VIDEO ADS : VIRTUAL CURRENCY RESPONSE RECEIVED, AMOUNT CURRENCY = {0}:{1}:{2}", response.CurrencyId, response.CurrencyName, response.DeltaOfCoins);
            SBDebug.AddBreadcrumb(log);
            // The reward callback runs at most once per ShowAd and is then cleared; a response
            // with no stored callback only updates the state.
            int reward = System.Convert.ToInt32(response.DeltaOfCoins);
            SetState(State.AwardedCurrency);

            if (_onReward != null)
            {
                _onReward(response.CurrencyId, reward);
                _onReward = null;
            }
        }

        private void OnCurrencyErrorResponse(VirtualCurrencyErrorResponse vcsError)
        {
            string logError = string.Format("VIDEO ADS : UNABLE TO AWARD CURRENCY - {0} / {1} / {2}", vcsError.Type, vcsError.Code, vcsError.Message);
            SBDebug.LogError(logError);
            // Setting Error here, instead of leaving RefreshingOffers in place, lets the Refresh
            // call below send a new request.
            SetState(State.Error);

            // make a new request for virtual currency
            Refresh();
        }

        private void SetState(State newState)
        {
            // Dispatches only on an actual change, so repeated identical states, such as
            // consecutive errors, broadcast once.
            if (newState != _state)
            {
                _state = newState;
                BroadcastState();
            }
        }

        private void BroadcastState()
        {
            _videoAdsStatusUpdatedSignal.Dispatch(_state);
        }

        private void OnNativeError(string message)
        {
            _fyberNativeExceptionCounter += 1;
            _fyberNativeExceptionsMessages += string.Format("{0} ", message);

            // E.g. six errors with messages a to f log "6 NATIVE EXCEPTIONS OCCURED : a b c d e f
            // " and reset both buffers; every error still sets Error.
            if (_fyberNativeExceptionCounter > FYBER_NATIVE_EXCEPTION_AMOUNT_FLUSH)
            {
                string logError = string.Format("VIDEO ADS : {0} NATIVE EXCEPTIONS OCCURED : {1}", _fyberNativeExceptionCounter, _fyberNativeExceptionsMessages);
                SBDebug.LogWarning(logError);
                _fyberNativeExceptionsMessages = string.Empty;
                _fyberNativeExceptionCounter = 0;
            }

            SetState(State.Error);
        }
    }
}
