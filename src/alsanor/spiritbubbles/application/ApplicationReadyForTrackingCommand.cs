/*
 * Tells the tracking service the application is ready, passing it the application parameter
 * provider so the service can pull user and progress values from it.
 */
using strange.extensions.injector.api;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
	public class ApplicationReadyForTrackingCommand : BaseCommand
	{
		[Inject]
		public ITrackingService _trackingService {private get; set;}

		[Inject]
		public ApplicationTrackingParameterProvider _applicationTrackingParameterProvider { private get; set; }

		public void Execute()
		{
			_trackingService.OnApplicationIsReady(_applicationTrackingParameterProvider);
		}
	}
}
