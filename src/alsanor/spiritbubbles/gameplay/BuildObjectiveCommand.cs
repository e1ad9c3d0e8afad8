/*
 * Resets the objectives model to the level's objective type and goal with zero progress, then runs
 * the builder that matches the objective type. Any other type builds nothing beyond that model
 * reset.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	using gameplay.config;

	public class BuildObjectiveCommand : BaseCommand
	{
		[Inject]
		public CommandFactory _commandFactory { private get; set; }

		[Inject]
		public ObjectivesModel _objectivesModel { private get; set; }

		public void Execute(LevelConfig levelConfig, LevelElementsReferenceMapping referenceMap)
		{
			_objectivesModel.objectiveType = levelConfig.objectiveType;
			_objectivesModel.goal = levelConfig.objectiveGoal;
			_objectivesModel.progress = 0;

			switch (levelConfig.objectiveType)
			{
				case ObjectiveType.Balloon:
					_commandFactory.Get<BuildObjectiveBalloonCommand>().Execute(levelConfig);
					break;
				case ObjectiveType.Collectibles:
					_commandFactory.Get<BuildObjectiveCollectiblesCommand>().Execute(levelConfig, referenceMap);
					break;
				case ObjectiveType.Fire:
					// The flammable map is passed by ref, so the fire builder may replace the
					// dictionary instance that BuildLogicCommand later reads from the mapping.
					_commandFactory.Get<BuildFireObjectiveCommand>().Execute(levelConfig,
					                                                         ref referenceMap.createdObjectiveFlammable);
					break;
				case ObjectiveType.MineCart:
					_commandFactory.Get<BuildMineCartObjectiveCommand>().Execute(levelConfig);
					break;
				case ObjectiveType.PigeonHouse:
					_commandFactory.Get<BuildPigeonHouseCommand>().Execute(levelConfig, referenceMap);
					break;
			}
		}
	}
}
