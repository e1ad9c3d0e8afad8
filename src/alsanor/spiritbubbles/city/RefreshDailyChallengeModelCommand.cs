/*
 * Replaces the stored daily challenge when it is invalid or its time is up, provided the feature
 * is enabled and unlocked. An expired challenge is sent to tracking first; then a new model is
 * built, stored in the inventory and saved.
 */
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.city
{
    public class RefreshDailyChallengeModelCommand : BaseCommand {
			[Inject]
			public FeatureFlags _featureFlags { private get; set; }
			[Inject]
			public CommandFactory _commandFactory { private get; set; }
			[Inject]
			public UserDataModel _userDataModel { private get; set; }

			public void Execute() {
				if (_featureFlags.dailyChallenge && _userDataModel.progress.IsFeatureUnlocked(UnlockableFeatures.DAILY_CHALLENGE)) // is enabled
				{
					IUserInventoryReadonly userInventory = _userDataModel.GetInventory();

					bool lastDailyChallengeModelValid = userInventory.GetDailyChallengeModel().valid;
					bool lastDailyChallengeModelTimeUp = userInventory.GetDailyChallengeModel().TimeUp();

					// A valid challenge that has not timed out is left as is, so repeated calls
					// change nothing until the refresh time passes.
					if (!lastDailyChallengeModelValid || lastDailyChallengeModelTimeUp)
					{			
						// Only expired challenges are tracked; an invalid one is replaced without
						// a tracking event.
						if(lastDailyChallengeModelTimeUp) {
							_commandFactory.Get<TrackDailyChallengeCommand>().Execute();
						}
						// Tracking runs before this assignment, so it reads the old model while
						// that model is still in the inventory.
						_userDataModel.inventory.dailyChallengeModel = _commandFactory.Get<SetupNewDailyChallengeModelCommand>().Execute();
						_commandFactory.Get<SaveUserDataCommand>().Execute();
					}
				}
			}
		}
}
