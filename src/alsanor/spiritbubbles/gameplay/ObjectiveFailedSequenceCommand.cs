/*
 * Runs the failure flow after the shots run out: first the out-of-shots banner, then the
 * extra-shots offer. Two flags tell the caller whether to restart its end-of-level handling or
 * resume play with bought shots. At most one flag is set, and when neither is set the level ended
 * in failure.
 */
using System.Collections;

using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class ObjectiveFailedSequenceCommand : AsyncCommand
	{
		[Inject] public CommandFactory _commandFactory { protected get; set; }

		public bool ShouldRestartDueToChanges { get; private set; }
		public bool HasPurchasedExtraShots { get; private set; }

		protected override IEnumerator Run()
		{
			var bannerSequenceCommand = _commandFactory.Get<OutOfShotsBannerSequenceCommand>();
			yield return bannerSequenceCommand.ExecuteAsync();

			// A restart request from the banner skips the extra-shots offer entirely.
			if (bannerSequenceCommand.ShouldRestartDueToChanges) {
				ShouldRestartDueToChanges = true;
				yield break;
			}

			var extraShotsSequenceCommand = _commandFactory.Get<ExtraShotsSequenceCommand>();
			yield return extraShotsSequenceCommand.ExecuteAsync();

			if (extraShotsSequenceCommand.ShouldRestartDueToObjectiveComplete) {
				ShouldRestartDueToChanges = true;
				yield break;
			}

			if (extraShotsSequenceCommand.HasPurchased) {
				HasPurchasedExtraShots = true;
				yield break;
			}
		}
	}
}
