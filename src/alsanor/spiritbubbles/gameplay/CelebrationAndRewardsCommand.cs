/*
 * Grants the rewards of a won level and saves its progress. It awards one-time level rewards and
 * gathered resources, reports daily-challenge completion for the chapter node path, and adds a
 * life stamped with the current UTC time. Finally it stores the current score as progress for the
 * completed tier.
 */
using System;

using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.city;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class CelebrationAndRewardsCommand : BaseCommand
	{
		[Inject] public CommandFactory _commandFactory { protected get; set; }
		[Inject] public LevelModel _levelModel { private get; set; }
		[Inject] public ScoreModel _scoreModel { private get; set; }

		public void Execute(GameplayResultsParameters gameplayResultsParameters)
		{
			_commandFactory.Get<AwardOneTimeLevelRewardsCommand>().Execute(gameplayResultsParameters.oneTimeRewards);
			_commandFactory.Get<AwardGatheredResourcesCommand>().Execute(gameplayResultsParameters.gatheredResources);
			_commandFactory.Get<DailyChallengeLevelCompleteCommand>().Execute(gameplayResultsParameters.startParameters.tierPath.nodePath);

			_commandFactory.Get<AddLiveCommand>().Execute(DateTime.UtcNow);

			SaveProgress();
		}

		void SaveProgress()
		{
			var collectedScore = _scoreModel.score;
			var completedTierPath = _levelModel.gameplayParameters.tierPath;
			// Progress is written only for a valid tier path; otherwise the rewards above are
			// still granted but nothing is saved. The score is read from ScoreModel, not from the
			// results parameters.
			if (completedTierPath.IsValid()) {
				NodePath chapter = completedTierPath.nodePath;
				int tier = completedTierPath.tier;
				var newProgress = new LevelProgress(tier, collectedScore);
				_commandFactory.Get<SetLevelProgressCommand>().Execute(chapter, newProgress);
			}
		}
	}
}
