// Stand-in for Alsanor's tracking library (Alsanor.Tracking): nothing is sent; every event is recorded in Tracking.Events.
using System;
using System.Collections.Generic;

namespace Alsanor.Tracking
{
    public static class Tracking
    {
        public static readonly List<KeyValuePair<string, Dictionary<string, object>>> Events = new List<KeyValuePair<string, Dictionary<string, object>>>();
        static readonly List<Parameters.IParameterProvider> providers = new List<Parameters.IParameterProvider>();
        public static string sbsUserId, facebookUserId, abTestGroups, Host;
        public static string persistentDataPath => UnityEngine.Application.persistentDataPath;
        public static Func<Dictionary<string, object>, bool> onSessionStart;
        public static Action<Dictionary<string, object>> onSessionEnd;
        public static Parameters.Environment Environment;
        public static readonly RoundTracker roundTracker = new RoundTracker();
        public static readonly BaseParameters baseParameters = new BaseParameters();

        public static void Init(string host, bool enabled) { Host = host; }
        public static void AddParameterProvider(Parameters.IParameterProvider provider) { providers.Add(provider); }
        public static void RemoveParameterProvider(Parameters.IParameterProvider provider) { providers.Remove(provider); }

        public static void Track(string type, Dictionary<string, object> data)
        {
            var copy = data == null ? new Dictionary<string, object>() : new Dictionary<string, object>(data);
            baseParameters.AddParametersTo(copy);
            Events.Add(new KeyValuePair<string, Dictionary<string, object>>(type, copy));
        }
    }

    public class BaseParameters : Parameters.IParameterProvider
    {
        public void AddParametersTo(Dictionary<string, object> data)
        {
            data["env"] = Tracking.Environment.ToString();
            if (Tracking.sbsUserId != null) data["sbs_id"] = Tracking.sbsUserId;
            if (Tracking.facebookUserId != null) data["fb_id"] = Tracking.facebookUserId;
            if (Tracking.abTestGroups != null) data["ab"] = Tracking.abTestGroups;
        }
    }

    public class RoundTracker
    {
        public enum RoundOutcome { RoundWon, RoundLost, RoundQuitOrCanceled }
        int levelId = -1;
        string levelName;

        public void StartLifecycle(string persistentDataPath) { }

        public void AddParameters(Dictionary<string, object> data)
        {
            if (levelName == null) return;
            data["r_lvl_id"] = levelId;
            data["r_lvl"] = levelName;
        }

        public void TrackStartOfRound(int levelId, string levelName, Dictionary<string, object> data)
        {
            this.levelId = levelId; this.levelName = levelName;
            var d = data ?? new Dictionary<string, object>();
            AddParameters(d);
            Tracking.Track("round_start", d);
        }

        public void TrackEndOfRound(int levelId, string levelName, int score, RoundOutcome outcome, Dictionary<string, object> data)
        {
            var d = data ?? new Dictionary<string, object>();
            AddParameters(d);
            d["score"] = score;
            d["outcome"] = outcome.ToString();
            Tracking.Track("round_end", d);
            this.levelName = null;
        }
    }
}

namespace Alsanor.Tracking.Parameters
{
    public enum Environment { NotSet, CI, Staging, Release }

    public interface IParameterProvider
    {
        void AddParametersTo(System.Collections.Generic.Dictionary<string, object> data);
    }
}

namespace Alsanor.Tracking.Calls
{
    public static class DeviceInformation
    {
        public static void Track() { Tracking.Track("device_info", null); }
    }
}
