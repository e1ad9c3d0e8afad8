/*
 * Support contract: opens the FAQ or rating feedback and reports a notification count.
 */
namespace alsanor.spiritbubbles
{
	public interface IHelpshiftService
	{
		void ShowFAQ();
		void ShowRatingFeedback();
		int GetNotificationCount();
	}
}
