/*
 * Declares Init, plus reading and writing a notification opt-out flag for each NotificationReason.
 */
namespace alsanor.spiritbubbles.application
{
	public interface IUserSettingsService
	{
		void Init();
		bool GetNotificationOptOutFor(NotificationReason reason);
		void SetNotificationOptOutFor(NotificationReason reason, bool status);
	}
}
