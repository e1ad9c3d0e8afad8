/*
 * Reports to the gameplay results whether a just-played level is one of the daily challenge's
 * remaining nodes, and which objective applies, without changing the model.
 */
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;
using GameplayResultDailyChallengeItem = alsanor.spiritbubbles.application.GameplayResultsParameters.DailyChallengeItem;

namespace alsanor.spiritbubbles.city
{
    public class GetIfLevelInDailyChallengeCommand : BaseCommand {
			[Inject]
			public UserDataModel _userDataModel { private get; set; }
			[Inject]
			public FeatureFlags _featureFlags { private get; set; }

			public GameplayResultDailyChallengeItem Execute(NodePath nodePath) {
				DailyChallengeModel dailyChallengeModel = _userDataModel.GetInventory().GetDailyChallengeModel();

				// When the feature is off or locked, or the challenge is inactive, the default
				// item is returned untouched.
				GameplayResultDailyChallengeItem gameplayResultDailyChallengeItem = new GameplayResultDailyChallengeItem();
				if (_featureFlags.dailyChallenge && // feature is enabled
					_userDataModel.progress.IsFeatureUnlocked(UnlockableFeatures.DAILY_CHALLENGE) && // challenge is unlocked
					dailyChallengeModel.IsActive()) // challenge is ongoing
				{
					// DailyChallengeLevelCompleteCommand removes the node, so this reports a find
					// only if it runs before that removal for the same node.
					gameplayResultDailyChallengeItem.wasItemFound = dailyChallengeModel.remainingNodes.Contains(nodePath);
					gameplayResultDailyChallengeItem.objectiveIndex = dailyChallengeModel.objective;
				}

				return gameplayResultDailyChallengeItem;
			}
		}
}
