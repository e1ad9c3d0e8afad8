/*
 * Leaves the gameplay scene. After logging a breadcrumb and stopping all coroutines on the shared
 * runner, it either dispatches the city load with the round's results or dispatches a gameplay
 * load from the same start parameters. Unknown actions throw.
 */
using System;
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
	public class LeaveGameplayCommand : BaseCommand
	{
		public enum Action
		{
			GoToCity,
			Restart,
		}

		[Inject] public ApplicationSignals _applicationSignals { private get; set; }
		[Inject] public CoroutineRunner _coroutineRunner { private get; set; }

		public void Execute(Action action, GameplayResultsParameters gameplayResultsParameters)
		{
			SBDebug.AddBreadcrumb("Leave Gameplay: " + action);

			// stop all coroutines because the one in GameModel will still go on until the
			// scene has been unloaded.
			_coroutineRunner.StopAllCoroutines();

			switch (action)
			{
				case Action.GoToCity:
					_applicationSignals.loadCitySignal.Dispatch(gameplayResultsParameters);
					break;
				case Action.Restart:
					// On restart only the start parameters are passed on; the rest of the results
					// is dropped.
					_applicationSignals.loadGameplaySignal.Dispatch(gameplayResultsParameters.startParameters);
					break;
				default:
					throw new UnityException("Unknown action: " + action);
			}
		}
	}
}
