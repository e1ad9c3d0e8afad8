/*
 * Converts video ad tracking data into a dictionary with short event keys and sends it to the
 * tracking service; a null data object sends nothing.
 */
using System.Collections.Generic;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
	public class TrackVideoAdCommand : BaseCommand
	{
		[Inject]
		public ITrackingService _trackingService
		{
			private get;
			set;
		}

		public void Execute(VideoAdTrackingData trackingData)
		{
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			if (trackingData != null)
			{
				// These key names are what the tracking service receives, so renaming one changes
				// the reported field.
				dictionary["adtime"] = trackingData.adTime;
				dictionary["orgn"] = trackingData.origin;
				dictionary["lvl_id"] = trackingData.levelId;
				dictionary["provider"] = trackingData.provider;
				dictionary["user_action"] = trackingData.userAction;
				dictionary["nlive"] = trackingData.netLives;
				_trackingService.TrackVideoAd(dictionary);
			}
		}
	}
}
