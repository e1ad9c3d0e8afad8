/*
 * Declares the tracking calls: a ready step given a parameter provider, a Reset, a generic
 * TrackEvent, and typed calls grouped around rounds, boosts, currency, city transactions,
 * payments, funnels, daily challenges, Facebook and video ads. TrackPerformance takes the result
 * built by PerformanceTracker.StopTracker. Many calls carry extra data as string-keyed
 * dictionaries. Optional arguments default to null dictionaries or empty strings, so callers may
 * leave them out.
 */
using System.Collections.Generic;

namespace alsanor.spiritbubbles.application
{
    using Parameters = Alsanor.Tracking.Parameters;

    public interface ITrackingService
    {
        void OnApplicationIsReady(Parameters.IParameterProvider provider);
        void Reset();
        void TrackEvent(string eventType, Dictionary<string, object> dict = null);
        void TrackStartOfRound(city.TierPath tierPath, string levelName, Dictionary<string, object> data = null);
        void TrackEndOfRound(city.TierPath tierPath, string levelName, int score,
                             Alsanor.Tracking.RoundTracker.RoundOutcome outcome,
                             Dictionary<string, object> data = null);
        void TrackUseBoost(Dictionary<string, object> dict);
        void TrackHardCurrencySpent(SpendHardCurrencyTrackingData data);
        void TrackPerformance(PerformanceTrackerResult result);
        void TrackCityTransaction(Dictionary<string, object> dict);
        void TrackPaymentFunnel(PaymentFlowTrackingData trackingData, string step, string transactionId = "", string message = "", string productId = "");
        void TrackFunnel(FunnelStep step);
        void TrackRatingFunnel(string step, int stepIndex);
        void TrackDailyChallenge(Dictionary<string, object> dict);
        void TrackFacebook(Dictionary<string, object> dict);
        void AddAllParametersToExternalTrackingCall(Dictionary<string, object> data);
        void TrackVideoAd(Dictionary<string, object> data);
    }
}
