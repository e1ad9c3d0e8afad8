/*
 * Reconciles the extended-lives flag between the shared inventory in progress and the local lives
 * model, in either direction.
 */
namespace alsanor.spiritbubbles.city
{
    // this command compares the players inventory with the shared inventory
    // and tries to calibrate a mutually beneficial result.
	public class ApplySharedInventoryCommand : alsanor.spiritbubbles.foundation.BaseCommand {
		[Inject]
		public alsanor.spiritbubbles.foundation.CommandFactory _commandFactory{private get; set;}

		[Inject]
		public alsanor.spiritbubbles.application.UserDataModel _userDataModel{private get; set;}

		[Inject]
		public alsanor.spiritbubbles.application.ITrackingService _trackingService{private get; set;}

		public void Execute()
		{
			var progress = _userDataModel.progress;
			var inventory = _userDataModel.inventory;

			// If the shared inventory says unlocked but the local model says not bought, this runs
			// the unlock command and records a tracking event.
			if (progress.sharedInventory.hasUnlockedExtendedLives &&
			    !inventory.livesModel.hasBoughtExtendedLives)
			{
				_commandFactory.Get<alsanor.spiritbubbles.application.UnlockExtendedLivesCommand>().Execute();

				_trackingService.TrackEvent("apply_extended_lives_from_shared_inventory");
			}
			else if (inventory.livesModel.hasBoughtExtendedLives &&
			    !progress.sharedInventory.hasUnlockedExtendedLives)
			{
				// If bought locally but missing in the shared data, the flag is copied into the
				// shared inventory. When both agree, nothing happens.
				progress.sharedInventory.hasUnlockedExtendedLives = true;
				SBDebug.LogWarning("Applying extended lives to sharedInventory");
			}
		}
	}
}
