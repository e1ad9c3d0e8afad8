/*
 * Prepares a level in a fixed order. It loads the background, pauses gameplay for game logic, then
 * loads the UI, scroll skip dialog and flying icon overlay scenes. After that it assigns group
 * colours, builds the level, sets up the companion and updates the score, objective and resource
 * UI. Each awaited step finishes before the next one starts.
 */
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
	public class SetupLevelCommand : BaseAsyncCommand
	{
		[Inject]
		public CommandFactory _commandFactory { private get; set; }

		[Inject]
		public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }
		 
		[Inject]
		public AuxEnginesHolder _auxScenesHolder {private get; set;}
		
		public Coroutine ExecuteAsync(GameplayStartParameters gameplayParameters, LevelConfig config)
		{
			return StartCoroutine(Run(gameplayParameters, config));
		}

		private IEnumerator Run(GameplayStartParameters gameplayParameters, LevelConfig config)
		{
			yield return _commandFactory.Get<LoadLevelBackgroundCommand>().ExecuteAsync(gameplayParameters.backgroundId);
			// The pause is added right after the background loads and is not removed in this
			// command.
			_gameplayNoAllocCommands.AddPauseStateCommand.Execute(PauseReason.GameLogic);

			yield return _commandFactory.Get<LoadGameplayUICommand>().ExecuteAsync();

			yield return _commandFactory.Get<LoadSceneAdditiveCommand<GameplayScrollSkipDialogRoot>>()
				.ExecuteAsync();

			var loadFlyingIconCommand = _commandFactory.Get<LoadSceneAdditiveCommand<FlyingIconOverlayRoot>>();
			yield return loadFlyingIconCommand.ExecuteAsync();
			// Read after the yield, so the load has completed before the root is stored in the
			// holder.
			_auxScenesHolder.flyingIconOverlayEngine = loadFlyingIconCommand.LoadedSceneRoot;

			_commandFactory.Get<AssignColorsToGroupsCommand>().Execute(gameplayParameters.resourceRewards);
			_commandFactory.Get<BuildLevelCommand>().Execute(gameplayParameters, config);
			yield return _commandFactory.Get<SetupCompanionCommand>().ExecuteAsync(config, gameplayParameters.companionId);
			_commandFactory.Get<SetupScoreCommand>().Execute();
			_commandFactory.Get<UpdateObjectiveUICommand>().Execute();
			_commandFactory.Get<UpdateGatheredResourcesCommand>().Execute();
		}
	}
}
