/*
 * Forwards one funnel step to the tracking service; the command keeps no state.
 */
using alsanor.spiritbubbles.foundation;
namespace alsanor.spiritbubbles.application
{

	public class TrackFunnelCommand : BaseCommand
	{
		[Inject]
		public ITrackingService _trackingService {private get; set;}

		public void Execute (FunnelStep step)
		{
			_trackingService.TrackFunnel (step);
		}
	}
}
