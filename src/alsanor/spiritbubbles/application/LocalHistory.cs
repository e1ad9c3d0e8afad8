using System;
using System.Collections.Generic;
using UnityEngine;
using Versioning;
using Alsanor.LitJSON;
using Version = Versioning.Version;

namespace alsanor.spiritbubbles.application
{
    /// <summary>
    /// Stored as LitJSON in PlayerPrefs. Field names are the JSON keys, so renaming a field loses
    /// its stored value.
    /// </summary>
    [Serializable]
    public class LocalHistorySerialized
    {
        public class Constants
        {
            public const string INVALID_VERSION = "0.0.0";
            /// <summary>
            /// DateTime.MinValue marks a time that was never set.
            /// </summary>
            public static readonly DateTime INVALID_TIMESTAMP = DateTime.MinValue;
        }

        /// <summary>
        /// Counts the number of times the app process was started.
        /// </summary>
        public int sessionCount;

        /// <summary>
        /// Counts the number of rounds within the current app session.
        /// </summary>
        public int roundsInCurrentSession;

        /// <summary>
        /// The version the user had installed when opening the game for the first time.
        /// Note: the version must not have a build number, e.g. "5.4.3"!
        /// </summary>
        public string firstInstalledVersion = Constants.INVALID_VERSION;

        /// <summary>
        /// Counts the number of sessions since the last crash. Will be reset with OnCrash,
        /// after which it will be incremented for each following session start.
        /// Will be -1 on application startup.
        /// </summary>
        public int sessionsSinceLastCrash = -1;

        /// <summary>
        /// Total amount of dollars the user spent.
        /// </summary>
        public float amountOfSpentDollars;

        public RateMeHistory rateMe = new RateMeHistory();

        public NotificationHistory notifications = new NotificationHistory();

        /// <summary>
        /// If the user is currently in Safe Mode because of an error this flag is set to true.
        /// </summary>
        public bool isInSafeModeAfterError;

        /// <summary>
        /// If the user's first login attempt was rejected (e.g. because of age restrictions) this flag is set to true.
        /// </summary>
        public bool wasFirstLoginRejected;

        /// <summary>
        /// The LevelId of the last played level the user started.
        /// </summary>
        public int lastPlayedLevelId = -1;

        /// <summary>
        /// firstInstalledVersion is recorded once. Crash counting starts only after the first
        /// OnCrash. Notifications that are past due are moved to the fired list.
        /// </summary>
        public void OnStartSession()
        {
            if (firstInstalledVersion == Constants.INVALID_VERSION)
            {
                firstInstalledVersion = Version.Load().ToString();
            }
            sessionCount++;
            // -1 means no crash has been recorded yet, so sessions are not counted.
            if (sessionsSinceLastCrash >= 0)
            {
                sessionsSinceLastCrash++;
            }
            roundsInCurrentSession = 0;

            CheckIfNotificationsWereFired();
        }

        public void OnStartRound(int levelId)
        {
            lastPlayedLevelId = levelId;
            roundsInCurrentSession++;
        }

        public void OnCrash()
        {
            sessionsSinceLastCrash = 0;
        }

        /// <summary>
        /// False when rate-me was never shown, which is the sentinel version, or when the stored
        /// version is not lower than the current one.
        /// </summary>
        public bool ShouldRateMeBeConsideredUpdate()
        {
            // This can be used to do a "reason for update" or ask again for rating
            var shouldConsiderUpdate = false;
            Version currentVersion = Version.Load();
            string storedVersionString = rateMe.versionWhereLastShowed;
            if (storedVersionString != Constants.INVALID_VERSION)
            {
                Version storedVersion = Version.GetVersionFromString(storedVersionString);
                if (storedVersion.IsLowerThan(currentVersion))
                {
                    shouldConsiderUpdate = true;
                }
            }
            return shouldConsiderUpdate;
        }

        public void OnShowRateMe()
        {
            // Reset force trigger
            rateMe.forceTrigger = false;
            var currentVersion = Version.Load();

            // Determine if "Update" reason should be used
            var shouldConsiderUpdate = ShouldRateMeBeConsideredUpdate();
            if (shouldConsiderUpdate)
            {
                // In a newer version, an earlier dislike no longer blocks asking again.
                rateMe.didNotLikeCurrentVersion = false;
            }

            // update values
            rateMe.lastShowedAt = DateTime.UtcNow;
            rateMe.versionWhereLastShowed = currentVersion.ToString();
        }

        public void OnForceTriggerRateScreen()
        {
            rateMe.forceTrigger = true;
        }

        public void AddAmountOfDollarsSpent(float amount)
        {
            amountOfSpentDollars += amount;
        }

        private void CheckIfNotificationsWereFired()
        {
            var notificationReasonsToMove = new List<string>();
            DateTime now = DateTime.UtcNow;
            foreach (var entry in notifications.nextScheduledAt)
            {
                // A scheduled time already in the past counts as fired. The scheduled time, not
                // the present time, is recorded as the fire time.
                if (entry.Value < now)
                {
                    notifications.lastFiredAt[entry.Key] = entry.Value;
                    notificationReasonsToMove.Add(entry.Key);
                }
            }

            // Keys are removed in a second loop because changing a Dictionary while enumerating it
            // throws.
            foreach (var reason in notificationReasonsToMove)
            {
                notifications.nextScheduledAt.Remove(reason);
            }
        }

        public void OnScheduleNotification(NotificationReason reason, TimeSpan delay)
        {
            // Keyed by the enum member name, so renaming a member orphans its entries. Scheduling
            // again overwrites the pending time.
            notifications.nextScheduledAt[reason.ToString()] = DateTime.UtcNow.Add(delay);
        }

        public DateTime GetNotificationFiredTimeStamp(NotificationReason reason)
        {
            var reasonKey = reason.ToString();
            if (notifications.lastFiredAt.ContainsKey(reasonKey))
            {
                return notifications.lastFiredAt[reasonKey];
            }

            // DateTime.MinValue means the notification never fired.
            return Constants.INVALID_TIMESTAMP;
        }

        public class RateMeHistory
        {
            public bool didNotLikeCurrentVersion;
            public bool neverShowAgain;
            public bool forceTrigger;
            public DateTime lastShowedAt = Constants.INVALID_TIMESTAMP;
            public string versionWhereLastShowed = Constants.INVALID_VERSION;
        }

        public class NotificationHistory
        {
            public Dictionary<string, DateTime> lastFiredAt = new Dictionary<string, DateTime>();
            public Dictionary<string, DateTime> nextScheduledAt = new Dictionary<string, DateTime>();
        }
    }

    public class LocalHistory
    {
        private static LocalHistorySerialized _instance;
        private const string PLAYER_PREFS_LOCAL_HISTORY = "PLAYER_PREFS_LOCAL_HISTORY";

        /// <summary>
        /// Loaded lazily on first access. If the mapper yields null, a fresh default history is
        /// used.
        /// </summary>
        public static LocalHistorySerialized Instance
        {
            get
            {
                if (_instance == null)
                {
                    string json = PlayerPrefs.GetString(PLAYER_PREFS_LOCAL_HISTORY);
                    _instance = JsonMapper.ToObject<LocalHistorySerialized>(json);
                    if (_instance == null)
                    {
                        _instance = new LocalHistorySerialized();
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Changes live only in memory until this runs. PlayerPrefs.Save flushes them to disk.
        /// </summary>
        public static void Save()
        {
            if (_instance != null)
            {
                string json = JsonMapper.ToJson(_instance);
                PlayerPrefs.SetString(PLAYER_PREFS_LOCAL_HISTORY, json);
                PlayerPrefs.Save();
            }
            else
            {
                SBDebug.LogError("Trying to write null LocalHistory");
            }
        }
    }
}
