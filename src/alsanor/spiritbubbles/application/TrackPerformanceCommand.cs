/*
 * Times an operation and reports it to tracking, but only when the performance feature flag is on
 * and the run is not a dry run. Start returns the command itself so Stop can be chained later.
 */
namespace alsanor.spiritbubbles.application
{
	using foundation;

	public class TrackPerformanceCommand : BaseCommand
	{
		[Inject]
		public ITrackingService _trackingService { private get; set; }

		[Inject]
		public FeatureFlags _featureFlags { private get; set; }

		PerformanceTracker _performanceTracker;

		public TrackPerformanceCommand Start (string operation, string parameter, bool isDryRun)
		{
			if (_featureFlags.trackPerformance && !isDryRun)
			{
				_performanceTracker = PerformanceTracker.Run (operation, parameter);
			}
			return this;
		}

		public void Stop ()
		{
			// Without a tracker from Start, Stop reports nothing.
			if (_performanceTracker != null)
			{
				_trackingService.TrackPerformance (_performanceTracker.StopTracker ());
			}
		}
	}
}
