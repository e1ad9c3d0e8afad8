/*
 * Shows the daily challenge reward dialog and waits for it to finish, but only when the feature
 * flag is on and the feature is unlocked for the player. Otherwise the coroutine ends immediately.
 */
using System.Collections;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.city
{
    public class ShowDailyChallengeCompleteDialogCommand : AsyncCommand {
			[Inject]
			public CommandFactory _commandFactory { protected get; set; }
			[Inject]
			public FeatureFlags _featureFlags { protected get; set; }
			[Inject]
			public UserDataModel _userDataModel { private get; set; }

			protected override IEnumerator Run() {
				if (_featureFlags.dailyChallenge
				    && _userDataModel.progress.IsFeatureUnlocked(UnlockableFeatures.DAILY_CHALLENGE) // feature is enabled
				    ) {
					ShowModalDialogCommand<DailyChallengeRewardDialogRoot> dailyChallengeResultCommand =
						_commandFactory.Get<ShowModalDialogCommand<DailyChallengeRewardDialogRoot>>();
					// The modal dialog is given no parameter object.
					yield return dailyChallengeResultCommand.ExecuteAsync(null);
				}
			}
		}
}
