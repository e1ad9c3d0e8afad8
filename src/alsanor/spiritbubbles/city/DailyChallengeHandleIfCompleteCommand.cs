/*
 * Pays out a finished daily challenge. It runs only when the feature flag and unlock are on, the
 * challenge is active and no nodes remain. It then adds the reward boost, marks the challenge
 * collected, saves, refreshes the resource bar panel and waits on the completion dialog.
 */
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.city
{
    public class DailyChallengeHandleIfCompleteCommand : AsyncCommand {
			[Inject]
			public UserDataModel _userDataModel { private get; set; }
			[Inject]
			public CommandFactory _commandFactory { private get; set; }
			[Inject]
			public FeatureFlags _featureFlags { private get; set; }
			[Inject]
			public AuxEnginesHolder _auxScenesHolder { private get; set; }

			protected override IEnumerator Run() {
				// All four checks must hold; a challenge with nodes still left, or an inactive
				// one, yields nothing and the coroutine ends at once.
				if (_featureFlags.dailyChallenge
				    && _userDataModel.progress.IsFeatureUnlocked(UnlockableFeatures.DAILY_CHALLENGE) && // feature is enabled
				    _userDataModel.GetInventory().GetDailyChallengeModel().IsActive() &&
				    _userDataModel.GetInventory().GetDailyChallengeModel().remainingNodes.Count == 0) // no nodes to visit anymore
				{
					IResourceBarEngine resourceBarRoot = _auxScenesHolder.resourceBarEngine;

					ModifyBoostAmountCommand modifyBoostCommand = _commandFactory.Get<ModifyBoostAmountCommand>();

					DailyChallengeModel dailyChallengeModel = _userDataModel.GetInventory().GetDailyChallengeModel();
					modifyBoostCommand.Setup(dailyChallengeModel.reward.type,dailyChallengeModel.reward.count);
					modifyBoostCommand.Execute();

					// collected is set before saving so the stored data already records the
					// payout; DailyChallengePanel.Setup hides the panel for a collected model.
					dailyChallengeModel.collected = true;
					_commandFactory.Get<SaveUserDataCommand>().Execute();
					resourceBarRoot.RefreshDailyChallengePanel();

					// The command finishes only after the completion dialog's async run has ended.
					yield return _commandFactory.Get<ShowDailyChallengeCompleteDialogCommand>().ExecuteAsync();
				}
			}
		}
}
