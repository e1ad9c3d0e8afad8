/*
 * Requests notification permissions on iOS once the player has progressed far enough: past the
 * first city, or at a level at or beyond the configured threshold.
 */
using System.Diagnostics;
using alsanor.spiritbubbles.city;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
    public class RequestNotificationPermissionsCommand : BaseCommand
    {
        [Inject]
        public UserDataModel _userDataModel { private get; set; }

        [Inject]
        public ConfigService _configService { private get; set; }

        [Inject]
        public ILocalNotificationServiceEngine _localNotificationServiceEngine { private get; set; }

        /// <summary>
        /// Conditional means calls to this method are compiled out unless UNITY_IOS is defined, so
        /// on other builds it does nothing.
        /// </summary>
        [Conditional("UNITY_IOS")]
        public void iOS_Execute()
        {
            var userMaxTier = _userDataModel.progress.GetMaxTierPath();
            var config = _configService.GetConfig<NotificationsConfig>();

            // For example, with a threshold of 5, city 1 level 4 gives false, while city 2 at any
            // level gives true.
            var shouldRequestPermissions = userMaxTier.City > 1 ||
                                           userMaxTier.Level >= config.levelsBeatenForIOSPermissionsRequest;

            if (shouldRequestPermissions)
            {
                _localNotificationServiceEngine.RequestPermissions();
            }
        }
    }
}
