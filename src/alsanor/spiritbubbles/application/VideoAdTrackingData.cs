/*
 * Immutable record of one video ad event: duration in whole seconds, origin, level, provider name,
 * user action and net lives, which TrackVideoAdCommand turns into tracking fields.
 */
namespace alsanor.spiritbubbles.application
{
	public class VideoAdTrackingData
	{
		public readonly int adTime;

		public readonly string origin;

		public readonly int levelId;

		public readonly string provider;

		public readonly string userAction;

		public readonly int netLives;

		public VideoAdTrackingData(int adTime, string origin, int levelId, string provider, string userAction, int netLives)
		{
			this.adTime = adTime;
			this.origin = origin;
			this.levelId = levelId;
			this.provider = provider;
			this.userAction = userAction;
			this.netLives = netLives;
		}
	}
}
