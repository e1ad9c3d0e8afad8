/*
 * Builds a level's runtime state from a LevelConfig, inside a begin/end gameplay state change
 * pair. It records the start parameters, feature overrides, start time and height in LevelModel,
 * then sets up scrolling and the hinge height. It then runs a fixed sequence of builder commands
 * that share one LevelElementsReferenceMapping, so ids resolved by earlier builders can be looked
 * up by later ones. Grid connections and culling are set up last.
 */
using strange.extensions.injector.api;
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	using config;
	using System;

	public class BuildLevelCommand : BaseCommand
	{
		[Inject]
		public GameplayNoAllocCommands _gameplayNoAllocCommands {private get; set;}

		[Inject]
		public CommandFactory _commandFactory {private get; set;}

		[Inject]
		public LevelModel _levelModel {private get; set;}

		[Inject]
		public ILevelScrollEngine _levelScrollEngine {private get; set;}

		[Inject]
		public IHingesEngine _hingesEngine {private get; set;}

		public void Execute(GameplayStartParameters gameplayParameters, LevelConfig levelConfig)
		{
			_gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();

			levelConfig.ValidateVersion();

			_levelModel.gameplayParameters = gameplayParameters;
			_levelModel.levelFeatureOverrides = new LevelFeatureOverrideList(levelConfig.levelFeatureOverrides);
			_levelModel.timeStarted = DateTime.UtcNow;

			_levelModel.levelHeight = levelConfig.LevelHeight;

			_levelScrollEngine.Setup(levelConfig.LevelHeight, levelConfig.objectiveType);

			// Hinges get whichever is higher, level height or current screen top: a height of 40
			// under a screen top of 55 gives 55. The screen top is read after the scroll engine's
			// Setup.
			var topY = Mathf.Max(levelConfig.LevelHeight, _levelScrollEngine.GetCurrentScreenTopY());
			_hingesEngine.SetLevelHeight(topY);

			// Order matters here. BuildObjectiveCommand fills the collectible and flammable
			// entries that BuildLogicCommand reads, and ropes and balloons look up grid nodes by
			// id, so a builder that fills an entry must run before any builder that reads it.
			var referenceMapping = new LevelElementsReferenceMapping();
			_commandFactory.Get<BuildGridBubblesCommand>().Execute(levelConfig, referenceMapping);
			_commandFactory.Get<BuildIronBubblesCommand>().Execute(levelConfig, referenceMapping);
			_commandFactory.Get<BuildIronMagnetsCommand>().Execute(levelConfig);
			_commandFactory.Get<BuildTurbinesForBubblesCommand>().Execute(levelConfig, referenceMapping);
			_commandFactory.Get<BuildCannonCommand>().Execute(levelConfig);
			_commandFactory.Get<BuildObjectiveCommand>().Execute(levelConfig, referenceMapping);
			_commandFactory.Get<BuildSpikesCommand>().Execute(levelConfig);
			_commandFactory.Get<BuildBouncersCommand>().Execute(levelConfig);
			_commandFactory.Get<BuildLiftingBalloonsCommand>().Execute(levelConfig, referenceMapping);
			_commandFactory.Get<BuildRopesCommand>().Execute(levelConfig, referenceMapping);
			_commandFactory.Get<BuildGameplayStoryElementsCommand>().Execute(levelConfig, referenceMapping);
			_commandFactory.Get<BuildLogicCommand>().Execute(levelConfig, referenceMapping);
			// Runs after all builders because some of them, such as the collectibles builder,
			// append to gridNodeList.
			_gameplayNoAllocCommands.CreateConnectionsCommand.Execute(_levelModel.gridNodeList, 1f);
			_commandFactory.Get<InitializeCullingCommand>().Execute();

			_gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();
		}
	}
}
