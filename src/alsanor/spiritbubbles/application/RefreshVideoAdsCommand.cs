/*
 * Asks the video ads service to refresh, passing false, but only while the video ads feature flag
 * is on; otherwise it does nothing.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
	public class RefreshVideoAdsCommand : BaseCommand
	{
		[Inject]
		public FeatureFlags _featureFlags
		{
			private get;
			set;
		}

		[Inject]
		public IVideoAdsService _videoAdsService
		{
			private get;
			set;
		}

		public void Execute()
		{
			if (_featureFlags.videoAds)
			{
				_videoAdsService.Refresh(false);
			}
		}
	}
}
