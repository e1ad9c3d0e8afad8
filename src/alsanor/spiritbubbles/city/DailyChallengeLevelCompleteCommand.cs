/*
 * Records a played level against the daily challenge by removing its node from the remaining list
 * and saving. This happens only when the feature is enabled and unlocked and the challenge is
 * active.
 */
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.city
{
    public class DailyChallengeLevelCompleteCommand : BaseCommand {
			[Inject]
			public UserDataModel _userDataModel { private get; set; }
			[Inject]
			public CommandFactory _commandFactory { private get; set; }
			[Inject]
			public FeatureFlags _featureFlags { private get; set; }

			public void Execute(NodePath nodePath) {
				DailyChallengeModel dailyChallengeModel = _userDataModel.GetInventory().GetDailyChallengeModel();

				if (_featureFlags.dailyChallenge && _userDataModel.progress.IsFeatureUnlocked(UnlockableFeatures.DAILY_CHALLENGE) &&
					dailyChallengeModel.IsActive() && dailyChallengeModel.remainingNodes.Remove(nodePath))
				{
					_commandFactory.Get<SaveUserDataCommand>().Execute();
				}
			}
		}
}
