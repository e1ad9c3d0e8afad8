/*
 * Schedules the local notifications a player should get while away: lives refilled, factories
 * full, daily challenge start and end, and a retention reminder. Execute checks that config, the
 * feature flag, inventory and progress are available, then runs each scheduler the player has not
 * opted out of. Each scheduler computes a delay from now, often snapping the target into a morning
 * or evening local-time window through MoveToWindow. Delays go through ScheduleNotification or,
 * for throttled reasons, ScheduleThrottledNotification, which also updates LocalHistory after
 * handing the notification to the engine.
 */
using System;
using System.Diagnostics;
using alsanor.spiritbubbles.city;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
    public class ScheduleAllLocalNotificationsCommand : BaseCommand
    {
        [Inject]
        public ConfigService _configService { private get; set; }

        [Inject]
        public ContentService _contentService { private get; set; }

        [Inject]
        public UserDataModel _userDataModel { private get; set; }

        [Inject]
        public IUserSettingsService _userSettingsService { private get; set; }

        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        [Inject]
        public ILocalNotificationServiceEngine _localNotificationServiceEngine { private get; set; }

        [Inject]
        public FeatureFlags _featureFlags { private get; set; }

        public void Execute()
        {
            // Any missing prerequisite ends the run silently, with nothing scheduled.
            if (!_configService.IsSetup())
            {
                return;
            }

            if (!_featureFlags.localNotifications)
            {
                return;
            }

            var inventory = _userDataModel.GetInventory();
            if (inventory == null)
            {
                return;
            }

            var progress = _userDataModel.progress;
            if (progress == null)
            {
                return;
            }

            SBDebug.AddBreadcrumb("Scheduling notifications");
            // One try block covers all schedulers: an exception is logged and swallowed, so
            // notifications scheduled before the failure stay scheduled and later ones are
            // skipped.
            try
            {
                if (!_userSettingsService.GetNotificationOptOutFor(NotificationReason.LivesRefilled))
                {
                    ScheduleLivesRefilledNotification();
                }

                if (!_userSettingsService.GetNotificationOptOutFor(NotificationReason.FactoriesFull))
                {
                    ScheduleFactoriesFullNotification();
                }

                if (!_userSettingsService.GetNotificationOptOutFor(NotificationReason.DailyChallenge))
                {
                    ScheduleDailyChallengeNotifications();
                }

                // The retention reminder has no opt-out check and is scheduled whenever the run
                // gets this far.
                ScheduleRetentionNotifications();
            }
            catch (Exception e)
            {
                SBDebug.LogError(e);
            }
        }

        private void ScheduleLivesRefilledNotification()
        {
            var livesRefilledTime = _commandFactory.Get<CalculateLivesRefilledTimeCommand>()
                .Execute();

            // timePassed holds the time remaining until lives are full; a moment already passed
            // gives a negative span and nothing is scheduled.
            var timePassed = livesRefilledTime.Subtract(DateTime.UtcNow);
            if (timePassed.TotalSeconds < 0)
            {
                return;
            }

            ScheduleThrottledNotification(
                NotificationReason.LivesRefilled,
                L.Format(LocaKeys.NOTIFICATIONS_lives_refilled_title),
                L.Format(LocaKeys.NOTIFICATIONS_lives_refilled_body),
                timePassed
            );
        }

        private void ScheduleFactoriesFullNotification()
        {
            var factoriesFilledTime = _commandFactory.Get<CalculateFactoriesFilledTimeCommand>()
                .Execute();

            // Uses the same remaining-time pattern as the lives notification, throttled under the
            // FactoriesFull reason.
            var timePassed = factoriesFilledTime.Subtract(DateTime.UtcNow);
            if (timePassed.TotalSeconds < 0)
            {
                return;
            }

            ScheduleThrottledNotification(
                NotificationReason.FactoriesFull,
                L.Format(LocaKeys.NOTIFICATIONS_factories_full_title),
                L.Format(LocaKeys.NOTIFICATIONS_factories_full_body),
                timePassed
            );
        }

        private void ScheduleRetentionNotifications()
        {
            var isDailyChallengeUnlocked = _userDataModel.progress.IsFeatureUnlocked(UnlockableFeatures.DAILY_CHALLENGE);
            var config = _configService.GetConfig<NotificationsConfig>();

            // Players with the daily challenge unlocked use the separate
            // retentionWithDailyChallengeAfterDays setting instead.
            var retentionAfterDays = TimeSpan.FromDays(config.retentionAfterDays);
            if (isDailyChallengeUnlocked)
            {
                retentionAfterDays = TimeSpan.FromDays(config.retentionWithDailyChallengeAfterDays);
            }

            var utcRetentionPushTimeRaw = DateTime.UtcNow.Add(retentionAfterDays);
            // The raw target keeps the current clock time. MoveToTheEvening shifts it into that
            // local day's evening window, which can move it earlier, hence the past check below.
            var utcRetentionPushTime = MoveToTheEvening(utcRetentionPushTimeRaw);

            if (utcRetentionPushTime < DateTime.UtcNow)
            {
                SBDebug.LogWarning("Retention notification would be in the past");
                return;
            }

            // The localized name of the player's current city is passed into the retention title.
            var cityName = GetCurrentCityName();

            ScheduleNotification(
                L.Format(LocaKeys.NOTIFICATIONS_3d_retention_title, cityName),
                L.Format(LocaKeys.NOTIFICATIONS_3d_retention_body),
                utcRetentionPushTime.Subtract(DateTime.UtcNow)
            );
        }

        private string GetCurrentCityName()
        {
            // Looks up the current city's content by its index and localizes that city's loca key.
            var currentIndex = _userDataModel.progress.worldProgress.currentCity;
            var content = _contentService.GetWorldCities()
                .GetCityContentForIndex(currentIndex);

            var localTitle = L.Format(content.GetWorldCityConfig().cityLocaKey);

            return localTitle;
        }

        private void ScheduleDailyChallengeNotifications()
        {
            var isDailyChallengeUnlocked = _userDataModel.progress.IsFeatureUnlocked(UnlockableFeatures.DAILY_CHALLENGE);

            // Both daily challenge notifications require the feature to be unlocked.
            if (!isDailyChallengeUnlocked)
            {
                return;
            }

            ScheduleDailyChallengeActiveNotification();
            ScheduleDailyChallengeExpiringNotification();
        }

        private void ScheduleDailyChallengeActiveNotification()
        {
            var config = _configService.GetConfig<NotificationsConfig>();
            var startAfter = TimeSpan.FromHours(config.dailyChallengeActiveAfterHours);
            // Adds the configured hours, then snaps the result into the morning window of that
            // local day. For example, 20 hours after 14:00 is 10:00 the next day, which is left as
            // is if 10 lies inside the window.
            var utcActivePushTimeRaw = DateTime.UtcNow.Add(startAfter);

            var utcActivePushTime = MoveToTheMorning(utcActivePushTimeRaw);
            var timeInterval = utcActivePushTime.Subtract(DateTime.UtcNow);

            if (timeInterval.TotalSeconds < 0)
            {
                return;
            }

            ScheduleNotification(
                L.Format(LocaKeys.NOTIFICATIONS_daily_challenge_begins_title),
                L.Format(LocaKeys.NOTIFICATIONS_daily_challenge_begins_body),
                timeInterval
            );
        }

        private void ScheduleDailyChallengeExpiringNotification()
        {
            var config = _configService.GetConfig<NotificationsConfig>();
            var inventory = _userDataModel.GetInventory();

            if (inventory == null)
            {
                return;
            }

            var dailyChallengeUserModel = inventory.GetDailyChallengeModel();

            // No expiry reminder is scheduled when no challenge is currently running.
            if (!dailyChallengeUserModel.IsActive())
            {
                return;
            }

            var dailyChallengeConfig = _configService.GetConfig<DailyChallengeConfig>();
            var totalLevels = dailyChallengeConfig.levelsRequired;
            // For example, 10 required levels with 3 nodes remaining counts as 7 solved, which
            // must reach dailyChallengeMinItemsForNotification.
            var solvedLevels = totalLevels - dailyChallengeUserModel.remainingNodes.Count;

            if (solvedLevels < config.dailyChallengeMinItemsForNotification)
            {
                return;
            }

            // Only an earlier local hour gives a useful delay, because it is moved later into
            // today's evening window. An hour inside the window is kept, giving about zero delay,
            // and a later hour is moved back into the past; both end in the checks further down.
            var utcEventEndTimeMorning = MoveToTheEvening(DateTime.UtcNow);
            var timeLeft = utcEventEndTimeMorning.Subtract(DateTime.UtcNow);

            if (timeLeft.TotalSeconds < 0)
            {
                return;
            }

            ScheduleThrottledNotification(
                NotificationReason.DailyChallenge,
                L.Format(LocaKeys.NOTIFICATIONS_daily_challenge_ends_title),
                L.Format(LocaKeys.NOTIFICATIONS_daily_challenge_ends_body),
                timeLeft
            );
        }

        /// <summary>
        /// Calls to this hook vanish unless SPIRIT_BUBBLES_CI is defined, which leaves isInstant
        /// false and the delay unchanged.
        /// </summary>
        [Conditional("SPIRIT_BUBBLES_CI")]
        private void CI_InstantNotificationTime(ref TimeSpan timeSpan, ref bool isInstant)
        {
            isInstant = DebugOptions.Instance.instantNotifications;

            if (isInstant)
            {
                // Compresses the delay so that days become minutes and hours become tens of
                // seconds. For example, 2 days 3 hours 15 minutes becomes 2 minutes and 1 + 30 +
                // 15 = 46 seconds; TimeSpan adds up second counts above 59.
                var ciTimeSpan = new TimeSpan(days: 0, hours: 0, minutes: timeSpan.Days,
                    seconds: 1 + 10 * timeSpan.Hours + timeSpan.Minutes);
                timeSpan = ciTimeSpan;
            }
        }

        private void ScheduleNotification(string title, string body, TimeSpan delay)
        {
            if (delay.TotalSeconds < 0)
            {
                SBDebug.LogError("Trying to schedule notification in the past", $"Delay (sec): {delay.TotalSeconds}, Title: {title}");
                return;
            }

            // skipChecks is set only by the CI hook, so instant test notifications bypass the
            // minimum delay.
            var skipChecks = false;
            CI_InstantNotificationTime(ref delay, ref skipChecks);

            if (!skipChecks)
            {
                var config = _configService.GetConfig<NotificationsConfig>();
                var minimumDelayToSchedule = TimeSpan.FromSeconds(config.minimumDelayInSeconds);
                // Delays shorter than the configured minimum are dropped without logging.
                if (delay < minimumDelayToSchedule)
                {
                    return;
                }
            }

            // This is the unthrottled path: nothing is written to LocalHistory, so these
            // notifications never take part in throttling.
            _localNotificationServiceEngine.ScheduleNotification(title, body, delay);
        }

        private void ScheduleThrottledNotification(NotificationReason reason, string title, string body, TimeSpan delay)
        {
            if (delay.TotalSeconds < 0)
            {
                SBDebug.LogError("Trying to schedule notification in the past",
                    $"Reason: {reason} delay (sec): {delay.TotalSeconds}");
                return;
            }

            var skipChecks = false;
            CI_InstantNotificationTime(ref delay, ref skipChecks);

            if (!skipChecks)
            {
                var config = _configService.GetConfig<NotificationsConfig>();
                var throttlingTime = TimeSpan.FromMinutes(config.defaultThrottlingInMinutes);
                var lastNotificationShowTime = LocalHistory.Instance.GetNotificationFiredTimeStamp(reason);
                // When no fired time is recorded for this reason, throttling is skipped.
                if (lastNotificationShowTime != LocalHistorySerialized.Constants.INVALID_TIMESTAMP)
                {
                    var futureTime = DateTime.UtcNow.Add(delay);
                    // Skips any notification that would fire before the throttle window ends. For
                    // example, with 240 minutes of throttling, a last fire at 12:00, and now 13:00
                    // with a 2-hour delay, it would fire at 15:00, before 16:00, so it is dropped.
                    if (lastNotificationShowTime.Add(throttlingTime) > futureTime)
                    {
                        return;
                    }
                }

                var minimumDelayToSchedule = TimeSpan.FromSeconds(config.minimumDelayInSeconds);
                if (delay < minimumDelayToSchedule)
                {
                    return;
                }
            }

            _localNotificationServiceEngine.ScheduleNotification(title, body, delay);
            // History is updated and saved only when the notification has actually been handed to
            // the engine.
            LocalHistory.Instance.OnScheduleNotification(reason, delay);
            LocalHistory.Save();
        }

        private DateTime MoveToTheEvening(DateTime dateTime)
        {
            var notificationsConfig = _configService.GetConfig<NotificationsConfig>();
            return MoveToWindow(dateTime, notificationsConfig.eveningStartHour, notificationsConfig.eveningEndHour);
        }

        private DateTime MoveToTheMorning(DateTime dateTime)
        {
            var notificationsConfig = _configService.GetConfig<NotificationsConfig>();
            return MoveToWindow(dateTime, notificationsConfig.morningStartHour, notificationsConfig.morningEndHour);
        }

        /// <summary>
        /// Works on the local clock within the same day. Hours before startHour or after endHour
        /// are replaced by a random hour between startHour and endHour - 1, keeping the minutes;
        /// other hours, including endHour itself, are returned unchanged. For example, with a
        /// window of 18 to 21 and 10:30 local, a random 19.25 adds 9.25 hours and gives 19:45.
        /// </summary>
        private DateTime MoveToWindow(DateTime dateTime, int startHour, int endHour)
        {
            var timeInLocal = dateTime.ToLocalTime();
            var time = timeInLocal.Hour;

            var randomBetweenEvening = UnityEngine.Random.Range((float)startHour, endHour - 1f);

            if (time < startHour)
            {
                timeInLocal = timeInLocal.AddHours(randomBetweenEvening - time);
            }
            else if (time > endHour)
            {
                timeInLocal = timeInLocal.AddHours(randomBetweenEvening - time);
            }

            return timeInLocal.ToUniversalTime();
        }
    }
}
