/*
 * Starts play on a level that is already set up. It fires the LevelStart logic triggers, starts
 * the music and round tracking, lifts the GameLogic pause, loads the cannon after a fixed update
 * and hides the loading screen. It then plays the level overview and, unless the level overrides
 * it, shows the objective dialog with the game paused. It finishes by firing the LateLevelStart
 * triggers and installing a new ShootingState as the root state.
 */
using System.Collections;
using strange.extensions.injector.api;
using UnityEngine;

using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.gameplay.config;
using alsanor.spiritbubbles.city;

namespace alsanor.spiritbubbles.gameplay
{
	public class StartLevelCommand : BaseAsyncCommand
	{
		[Inject] public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }
		[Inject] public CommandFactory _commandFactory { private get; set; }
		[Inject] public IInjectionBinder _injectionBinder { private get; set; }
		[Inject] public StateModel _stateModel { private get; set; }
		[Inject] public LevelModel _levelModel { private get; set; }

		public Coroutine ExecuteAsync(LevelConfig config)
		{
			return StartCoroutine(Run(config));
		}

		IEnumerator Run(LevelConfig config)
		{
			SBDebug.AddBreadcrumb("Gameplay start");
			_commandFactory.Get<FireLogicTriggerBlocksCommand>().Execute(LogicTriggerType.LevelStart);
			_commandFactory.Get<PlayGameplayBackgroundMusicCommand>().Execute();

			_commandFactory.Get<TrackStartRoundCommand>().Execute();
			_gameplayNoAllocCommands.RemovePauseStateCommand.Execute(PauseReason.GameLogic);

			yield return _coroutineRunner.StartCoroutine(LoadCannonProperlyRoutine());
			// The hide is not yielded, so the overview below begins while the loading screen is
			// still hiding.
			_commandFactory.Get<HideLoadingScreenCommand>().ExecuteAsync();

			bool skipIntro = false;
			if (!skipIntro)
			{
				bool isTierPathValid = _levelModel.gameplayParameters.tierPath.IsValid();
				// The level_overview measurement covers only the camera pan, not the objective
				// dialog.
				var trackPerformanceCommand = _commandFactory.Get<TrackPerformanceCommand>().Start("level_overview", _levelModel.gameplayParameters.tierPath.ToString(), !isTierPathValid);
				yield return _commandFactory.Get<ShowLevelOverviewCommand>().ExecuteAsync();
				trackPerformanceCommand.Stop();

				// The SkipObjectiveDialog feature override suppresses the dialog. Otherwise game
				// logic is paused for exactly as long as the dialog is open.
				if (!IsLevelObjectiveDialogBlocked())
				{
					_gameplayNoAllocCommands.AddPauseStateCommand.Execute(PauseReason.GameLogic);
					var gameplayObjectiveDialogCommand = _commandFactory.Get<ShowModalDialogCommand<GameplayObjectiveDialogRoot>>();
					yield return gameplayObjectiveDialogCommand.ExecuteAsync((gameplayObjectiveDialogRoot) =>
					{
						gameplayObjectiveDialogRoot.ShowLevelObjective(config);
					});
					_gameplayNoAllocCommands.RemovePauseStateCommand.Execute(PauseReason.GameLogic);
				}
			}

			_commandFactory.Get<FireLogicTriggerBlocksCommand>().Execute(LogicTriggerType.LateLevelStart);

			// LateLevelStart triggers have already fired when the new root state is started with
			// the binder's injector.
			_stateModel.rootState = new ShootingState();
			_stateModel.rootState.Start(_injectionBinder.injector);
		}

		bool IsLevelObjectiveDialogBlocked()
		{
			return _levelModel.levelFeatureOverrides.IsSet(LevelFeatureOverride.SkipObjectiveDialog);
		}

		IEnumerator LoadCannonProperlyRoutine()
		{
			yield return new WaitForFixedUpdate();
			_gameplayNoAllocCommands.LoadCannonCommand.Execute();
		}
	}
}
