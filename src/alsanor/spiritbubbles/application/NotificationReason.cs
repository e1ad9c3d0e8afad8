/*
 * Lists the three reasons that IUserSettingsService keeps a notification opt-out flag for.
 */
namespace alsanor.spiritbubbles.application
{
    public enum NotificationReason
    {
        LivesRefilled,
        FactoriesFull,
        DailyChallenge
    }
}
