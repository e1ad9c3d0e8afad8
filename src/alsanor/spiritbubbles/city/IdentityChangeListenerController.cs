/*
 * Listens, for as long as the controller lives, for the social identity service to finish
 * resolving an identity conflict. It reloads the city when the service says user data should be
 * synced. The listener is added on post-construct and removed on deconstruct.
 */
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.city
{
	public class IdentityChangeListenerController : BaseCommandController
	{
		public IdentityChangeListenerController()
		{
		}

		[Inject]
		public ApplicationSignals _applicationSignals {private get; set;}

		[Inject]
		public ISocialIdentityService _socialIdentityService {private get; set;}


		protected override void OnPostConstruct()
		{
			_socialIdentityService.ConflictResolutionComplete.AddListener(HandleIdentityConflictResolution);
		}

		protected override void OnDeconstruct()
		{
			_socialIdentityService.ConflictResolutionComplete.RemoveListener(HandleIdentityConflictResolution);
		}

		private void HandleIdentityConflictResolution()
		{
			//reload the city so the synced user data gets picked up
			if(_socialIdentityService.ShouldTrySyncUserData)
			{
				_applicationSignals.loadCitySignal.Dispatch(null);
			}
		}
	}
}
