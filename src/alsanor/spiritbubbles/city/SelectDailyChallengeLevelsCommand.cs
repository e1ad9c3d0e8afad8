/*
 * Picks up to the requested number of unlocked level nodes from the current city for a new daily
 * challenge. Each unlocked node is sorted into one of four buckets by its progress. Picks are then
 * drawn from the highest-priority non-empty bucket until enough are taken or every bucket is
 * empty.
 */
using System.Collections.Generic;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.city.config;

namespace alsanor.spiritbubbles.city
{
    public class SelectDailyChallengeLevelsCommand : BaseCommand {
			[Inject]
			public UserDataModel _userDataModel { private get; set; }
			[Inject]
			public CityModel _cityModel { private get; set; }

			/// <summary>
			/// The result may hold fewer nodes than requested; SetupNewDailyChallengeModelCommand
			/// marks such a challenge invalid.
			/// </summary>
			public virtual List<NodePath> Execute(int requestedNumberOfNodes)
			{
				CityConfig cityConfig = _cityModel.cityConfig;

				CityProgress cityProgress = _userDataModel.progress.GetCurrentCityProgress();
				List<NodePath> result = new List<NodePath>();

				List<NodePath> uncompletedWithGoldBeaver = new List<NodePath>();
				List<NodePath> uncompletedWithChosenBeaver = new List<NodePath>();
				List<NodePath> startedWithChosenBeaver = new List<NodePath>();
				List<NodePath> untouched = new List<NodePath>();

				foreach (LevelNodeConfig nodeConfig in cityConfig.levelNodes)
				{
					NodePath nodePath = nodeConfig.path;

					if (!_cityModel.IsLevelUnlocked(nodePath))
					{
						continue;
					}

					LevelProgress levelProgress = cityProgress.GetLevelProgress(nodePath);

					// A node with no progress record at all goes into untouched, the lowest
					// priority.
					if (levelProgress == null)
					{
						untouched.Add(nodePath);
						continue;
					}

					// Nodes with every tier beaten go into startedWithChosenBeaver, the third
					// priority.
					if (_cityModel.GetIfAllTiersAreBeaten(nodePath))
					{
						startedWithChosenBeaver.Add(nodePath);
						continue;
					}

					BuilderTierConfig builderTier = _cityModel.GetUncollectedBuilder(nodePath);

					// Level has builder, but it was not collected
					if (builderTier != null && builderTier.type != BuildingType.None)
					{
						uncompletedWithChosenBeaver.Add(nodePath);
					}
					else
					{
						uncompletedWithGoldBeaver.Add(nodePath);
					}
				}

				// Priority order is uncompletedWithGoldBeaver, uncompletedWithChosenBeaver,
				// startedWithChosenBeaver, untouched. Example: with 3 requested and bucket sizes
				// 1, 0, 5 and 2, the result has 1 node from the first bucket and 2 from the third.
				while(requestedNumberOfNodes > 0)
				{
					if (uncompletedWithGoldBeaver.Count > 0) {
						result.Add(uncompletedWithGoldBeaver.PopAny());
					} else if (uncompletedWithChosenBeaver.Count > 0) {
						result.Add(uncompletedWithChosenBeaver.PopAny());
					} else if (startedWithChosenBeaver.Count > 0) {
						result.Add(startedWithChosenBeaver.PopAny());
					} else if (untouched.Count > 0) {
						result.Add(untouched.PopAny());
					} else {
						// No more nodes.
						break;
					}

					requestedNumberOfNodes--;
				}

				return result;
			}
		}
}
