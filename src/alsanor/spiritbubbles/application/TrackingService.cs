/*
 * Adapts the game's tracking calls onto the Tracking library, turning game data into keyed
 * dictionaries and sending them under fixed event names. Init must run first: it sets up the
 * library, the session callbacks and the persisted funnel state. Later, OnApplicationIsReady adds
 * the app's parameter provider and switches the session-start handler so session starts go
 * through. The session and round timestamps are shared between the session callbacks, and funnel
 * steps are kept in PlayerPrefs so each is sent at most once per install.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace alsanor.spiritbubbles.application
{
    using Tracking = Alsanor.Tracking.Tracking;
    using Parameters = Alsanor.Tracking.Parameters;

    public class TrackingService :
    MonoBehaviour,
    ITrackingService
    {
        /// <summary>
        /// PlayerPrefs key under which the JSON list of already-sent funnel steps is stored.
        /// </summary>
        const string FUNNEL_STEPS_PERSISTENCE_KEY = "FUNNEL_STEPS_PERSISTENCE_KEY";
        DateTime _sessionStart;
        DateTime _sessionEnd;
        /// <summary>
        /// Round start time, moved forward on session resume so time spent between sessions is not
        /// counted.
        /// </summary>
        DateTime _roundStart;
        List<FunnelStep> _sentFunnelSteps = new List<FunnelStep>();
        Parameters.IParameterProvider _applicationParameterProvider;

        public void Init()
        {
            // Runs before anything else here, since the session callbacks read time through this
            // thread-safe helper.
            Alsanor.ThreadSafe.Unity3D.Init();

            _sessionStart = DateTime.UtcNow;
            _sessionEnd = DateTime.UtcNow;
            _roundStart = DateTime.UtcNow;
            Tracking.onSessionEnd = OnSessionEnd;
            Tracking.onSessionStart = OnSessionStartDelayUntilAppIsReady;
            // The environment is set before Tracking.Init is called.
            Tracking.Environment = GetTrackingEnvironment();
            Tracking.Init("tracking.example/w", true);

            //this initializes the tracking with more parameters
            Alsanor.Tracking.Calls.DeviceInformation.Track();

            //starts the lifeCycle of the App
            Tracking.roundTracker.StartLifecycle(Tracking.persistentDataPath);
            // The persisted steps must load before the first step is tracked. Otherwise the
            // duplicate check would see an empty list and send loading_0 again on every launch.
            InitSentFunnelSteps();
            TrackFirstFunnelStep();
        }

        private Parameters.Environment GetTrackingEnvironment()
        {
            switch (SbsEnvironment.CurrentEnvironment)
            {
                // PRODUCTION maps to Release. Any unlisted value logs an error and yields NotSet
                // instead of throwing.
                case SbsEnvironment.Environment.CI:
                    return Parameters.Environment.CI;
                case SbsEnvironment.Environment.STAGING:
                    return Parameters.Environment.Staging;
                case SbsEnvironment.Environment.PRODUCTION:
                    return Parameters.Environment.Release;
                default:
                    SBDebug.LogError("Unsupported environment: " + SbsEnvironment.CurrentEnvironment, null);
                    return Parameters.Environment.NotSet;
            }
        }

        /// <summary>
        /// Replaces the delaying session-start handler installed by Init, so later session starts
        /// return true.
        /// </summary>
        public void OnApplicationIsReady(Parameters.IParameterProvider provider) {
            //this initializes the tracking with more parameters
            _applicationParameterProvider = provider;
            Tracking.AddParameterProvider(_applicationParameterProvider);
            Tracking.onSessionStart = OnSessionStart;
        }

        /// <summary>
        /// Clears all custom dependencies set within the tracking service.
        /// </summary>
        public void Reset()
        {
            // The provider is removed only if one was added. The field is then cleared, so
            // AddAllParametersToExternalTrackingCall no longer includes it.
            if (_applicationParameterProvider != null)
            {
                Tracking.RemoveParameterProvider(_applicationParameterProvider);
            }
            _applicationParameterProvider = null;
        }

        public void TrackEvent(string eventType, Dictionary<string, object> dict = null)
        {
            if (dict == null)
            {
                dict = new Dictionary<string, object>();
            }

            // Mutates the caller's dictionary, and overwrites any existing "type" entry.
            dict["type"] = eventType;
            Tracking.Track("event", dict);
        }

        public void TrackStartOfRound(city.TierPath tierPath, string levelName, Dictionary<string, object> data = null)
        {
            if (data == null)
            {
                data = new Dictionary<string, object>();
            }

            // The tier path adds its own keys to data before the round tracker receives it.
            tierPath.AddParametersToTrackingCall(data);
            var levelId = tierPath.ToFormattedId();
            Tracking.roundTracker.TrackStartOfRound(levelId, levelName, data);
        }

        public void TrackEndOfRound(city.TierPath tierPath, string levelName, int score,
                                    Alsanor.Tracking.RoundTracker.RoundOutcome outcome,
                                    Dictionary<string, object> data = null)
        {
            // data is passed on as given, with no empty dictionary substituted.
            tierPath.AddParametersToTrackingCall(data);
            var levelId = tierPath.ToFormattedId();
            Tracking.roundTracker.TrackEndOfRound(levelId, levelName, score, outcome, data);
        }

        public void TrackUseBoost(Dictionary<string, object> dict)
        {
            Tracking.Track("use_boost", dict);
        }

        public void TrackHardCurrencySpent(SpendHardCurrencyTrackingData data)
        {
            // Builds a fresh dictionary, so only these five keys are sent.
            Dictionary<string, object> trackingData = new Dictionary<string, object>();

            trackingData[TrackingConstants.HardCurrency.HACT_TYPE] = data.type;
            trackingData[TrackingConstants.HardCurrency.HACT_AMOUNT_BOUGHT] = data.amountBought;
            trackingData[TrackingConstants.HardCurrency.HACT_ITEM_NAME] = data.itemName;
            trackingData[TrackingConstants.HardCurrency.HACT_COINS_SPENT] = data.coinsSpent;
            trackingData[TrackingConstants.HardCurrency.HACT_LOCATION] = data.location;

            Tracking.Track("hact", trackingData);
        }

        public void TrackPerformance(PerformanceTrackerResult result)
        {
            var data = new Dictionary<string, object>();
            data[TrackingConstants.Performance.OPERATION] = result.operation;
            data[TrackingConstants.Performance.PARAMETER] = result.parameter;
            // Seconds become whole milliseconds: a duration of 0.0604 becomes 60, and a highest
            // frame time of 0.0134 becomes 13.
            data[TrackingConstants.Performance.DURATION] = Mathf.RoundToInt(result.duration * 1000);
            data[TrackingConstants.Performance.HIGHEST_FRAMETIME] = Mathf.RoundToInt(result.highestFrameTime * 1000);
            // The ratio becomes a whole percent: 0.021 becomes 2.
            data[TrackingConstants.Performance.ABOVE_THRESHOLD] = Mathf.RoundToInt(result.aboveThresholdRatio * 100);
            Tracking.Track("perf", data);
        }

        public void TrackCityTransaction(Dictionary<string, object> dict)
        {
            Tracking.Track("city_ta", dict);
        }

        public static void AddNetResourcesToParameters(ResourceCollection netResources,
                                                       Dictionary<string, object> dict)
        {
            // Common, Rare and Epic map to r1, r2 and r3. Negative amounts stand for consumption.
            var amountResource1 = netResources.GetAmountOfType(Resource.Type.Common);
            var amountResource2 = netResources.GetAmountOfType(Resource.Type.Rare);
            var amountResource3 = netResources.GetAmountOfType(Resource.Type.Epic);
            dict[TrackingConstants.CityTransactions.NET_RESOURCE1] = amountResource1;
            dict[TrackingConstants.CityTransactions.NET_RESOURCE2] = amountResource2;
            dict[TrackingConstants.CityTransactions.NET_RESOURCE3] = amountResource3;
        }

        public static void AddNetBoostsToParameters(List<Boost> netBoosts, Dictionary<string, object> dict)
        {
            // The three boost types map to nb1, nb2 and nb3.
            dict[TrackingConstants.CityTransactions.NET_BOOST1] = Boost.GetNumberOfBoostInAList(netBoosts, gameplay.BoostType.RemoveHinge);
            dict[TrackingConstants.CityTransactions.NET_BOOST2] = Boost.GetNumberOfBoostInAList(netBoosts, gameplay.BoostType.Fireball);
            dict[TrackingConstants.CityTransactions.NET_BOOST3] = Boost.GetNumberOfBoostInAList(netBoosts, gameplay.BoostType.BombRush);
        }

        public static void AddNetCoinsToParameters(int coins, Dictionary<string, object> dict)
        {
            dict[TrackingConstants.CityTransactions.NET_COINS] = coins;
        }

        public void TrackPaymentFunnel(PaymentFlowTrackingData trackingData, string step, string transactionId = "", string message = "", string productId = "")
        {
            var data = new Dictionary<string, object>();
            if (trackingData != null)
            {
                // increase tracking step index
                trackingData.IncrementStepIndex();
                // The index is incremented before the parameters are copied, so this event carries
                // the new index.
                trackingData.AddParametersToTrackingCall(data);
            }

            // These four keys are written after the flow's parameters, so they win on any shared
            // key. The empty-string defaults keep them present on every event.
            data[TrackingConstants.PaymentFunnel.PAYMENT_FUNNEL_STEP] = step;
            data[TrackingConstants.PaymentFunnel.PAYMENT_FUNNEL_MESSAGE] = message;
            data[TrackingConstants.PaymentFunnel.PAYMENT_FUNNEL_PRODUCT_ID] = productId;
            data[TrackingConstants.PaymentFunnel.PAYMENT_FUNNEL_ORDER_ID] = transactionId;
            Tracking.Track("payment_details", data);
        }

        public void TrackFunnel(FunnelStep step)
        {
            // A step already sent in any earlier session returns silently.
            if (_sentFunnelSteps.Contains(step))
            {
                return;
            }

            var data = new Dictionary<string, object>();
            // The enum's integer value and its member name are sent together, e.g. loading_0 with
            // its number.
            data[TrackingConstants.Funnel.STEP_NUMBER] = (int)step;
            data[TrackingConstants.Funnel.STEP_DESCRIPTION] = step.ToString();
            Tracking.Track("funnel", data);

            // The step is recorded and saved only after Track is called. PlayerPrefs.Save writes
            // to disk right away, so the step survives a crash.
            _sentFunnelSteps.Add(step);
            string jsonArray = Alsanor.LitJSON.JsonMapper.ToJson(_sentFunnelSteps);
            PlayerPrefs.SetString(FUNNEL_STEPS_PERSISTENCE_KEY, jsonArray);
            PlayerPrefs.Save();
        }

        private void TrackFirstFunnelStep()
        {
            FunnelStep firstStep = FunnelStep.loading_0;
            TrackFunnel(firstStep);
        }

        void InitSentFunnelSteps()
        {
            string jsonArray = PlayerPrefs.GetString(FUNNEL_STEPS_PERSISTENCE_KEY, default(string));
            // A missing or empty entry leaves the empty list from the field initializer in place.
            if (!string.IsNullOrEmpty(jsonArray))
            {
                _sentFunnelSteps = Alsanor.LitJSON.JsonMapper.ToObject<List<FunnelStep>>(jsonArray);
            }
        }

        public void TrackRatingFunnel(string step, int stepIndex)
        {
            var data = new Dictionary<string, object>();
            // Uses literal keys that match TrackingConstants.PaymentFunnel's step and step_index
            // values.
            data["step"] = step;
            data["step_index"] = stepIndex;
            Tracking.Track("rating_filter", data);
        }

        public void TrackDailyChallenge(Dictionary<string, object> dict)
        {
            Tracking.Track("daily_challenge", dict);
        }

        public void TrackFacebook(Dictionary<string, object> dict)
        {
            Tracking.Track("facebook", dict);
        }

        /// <summary>
        /// Installed by Init and replaced in OnApplicationIsReady.
        /// </summary>
        bool OnSessionStartDelayUntilAppIsReady(Dictionary<string, object> data)
        {
            // If the application is not ready, delay sending the start session event until it is.
            return false;
        }

        bool OnSessionStart(Dictionary<string, object> data)
        {
            // Resets the session clock on each session start.
            _sessionStart = Alsanor.ThreadSafe.Time.UtcNow();
            // Shift the round start by the time that passed since the last session ended
            if (DateTime.Compare(_sessionEnd, _roundStart) > 0)
            {
                // Example: a round started at 10:00, the session ended at 10:05, and play resumed
                // at 10:15. The round start moves by 10 minutes to 10:10, so the round has run 5
                // minutes. The condition skips the shift when the round began after the last
                // session ended.
                _roundStart = _roundStart.Add((Alsanor.ThreadSafe.Time.UtcNow() - _sessionEnd));
            }
            return true;
        }

        void OnSessionEnd(Dictionary<string, object> data)
        {
            // Whole seconds, truncated: a 95.7-second session reports 95. The value goes into the
            // dictionary the library passes in.
            var duration = (int)(Alsanor.ThreadSafe.Time.UtcNow() - _sessionStart).TotalSeconds;
            data["duration"] = duration;
            // Recorded for OnSessionStart to measure the gap before the next session.
            _sessionEnd = Alsanor.ThreadSafe.Time.UtcNow();
        }

        /// <summary>
        /// Adds all parameters to tracking call, which relies on the current state of the game.
        /// This will not include game progress (current city), or anything else that requires a game level context.
        /// </summary>
        /// <param name="data"> The tracking data dictionary. </param>
        public void AddAllParametersToExternalTrackingCall(Dictionary<string, object> data)
        {
            // Base parameters are added first, then the app provider's. Before
            // OnApplicationIsReady, only the base parameters are added.
            Alsanor.Tracking.BaseParameters bp = Tracking.baseParameters;
            if (bp != null)
            {
                bp.AddParametersTo(data);
            }
            if (_applicationParameterProvider != null)
            {
                _applicationParameterProvider.AddParametersTo(data);
            }
        }

        public void TrackVideoAd(Dictionary<string, object> data)
        {
            Tracking.Track("video_ads", data);
        }
    }
}
