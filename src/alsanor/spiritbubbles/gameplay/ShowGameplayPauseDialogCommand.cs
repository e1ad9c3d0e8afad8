using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
	public class ShowGameplayPauseDialogCommand : AsyncCommand
	{
		[Inject] public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }
		[Inject] public CommandFactory _commandFactory { private get; set; }
		[Inject] public PauseModel _pauseModel { private get; set; }
		[Inject] public LevelModel _levelModel { private get; set; }
		[Inject] public ObjectivesModel _objectivesModel { private get; set; }

		protected override IEnumerator Run()
		{
			// Skips when Player is already the current reason, so repeated presses open only one
			// dialog.
			if (_pauseModel.CurrentPauseReason == PauseReason.Player)
			{
				yield break;
			}

			// Gameplay is paused before the dialog appears, so nothing moves behind it.
			_gameplayNoAllocCommands.AddPauseStateCommand.Execute(PauseReason.Player);

			var command = _commandFactory.Get<ShowModalDialogCommand<GameplayPauseDialogRoot, GameplayPauseDialogRoot.UserAction>>();
			yield return command.ExecuteAsync(root =>
				{
					root.Configure(_levelModel.gameplayParameters, _objectivesModel.objectiveType, _objectivesModel.goal);
				}
			);

			// Only Continue pops the Player reason; Quit and Restart leave gameplay with it still
			// pushed.
			if (command.UserAction == GameplayPauseDialogRoot.UserAction.Continue)
			{
				_gameplayNoAllocCommands.RemovePauseStateCommand.Execute(PauseReason.Player);
			}
			else 
			{
				// The results are compiled once and shared by both tracking and the leave command.
				var resultsParameters = _commandFactory.Get<CompileGameplayResultsCommand> ().Execute ();
				TrackQuitOrCancel (resultsParameters);

				if (command.UserAction == GameplayPauseDialogRoot.UserAction.Quit)
				{
					// CommandFactory returns same instance of command. Finishing a modal dialog can trigger different commands.
					var leaveGameplayCommand = _commandFactory.Get<LeaveGameplayCommand>();
					leaveGameplayCommand.Execute(LeaveGameplayCommand.Action.GoToCity, resultsParameters);
				}
				else if(command.UserAction == GameplayPauseDialogRoot.UserAction.Restart)
				{
					// CommandFactory returns same instance of command. Finishing a modal dialog can trigger different commands.
					var leaveGameplayCommand = _commandFactory.Get<LeaveGameplayCommand>();
					leaveGameplayCommand.Execute(LeaveGameplayCommand.Action.Restart, resultsParameters);
				}
				else
				{
					throw new UnityException("Unknown action: " + command.UserAction);
				}
			}
		}

		/// <summary>
		/// The round end is logged the same way for quit and restart, with the flag set to true.
		/// </summary>
		void TrackQuitOrCancel(GameplayResultsParameters resultsParameters)
		{
			// CommandFactory returns same instance of command. Finishing a modal dialog can trigger different commands.
			// To workaround that, we store the command in a local variable. CommandFactory is quite new and this is not a common use-case.
			var trackEndRoundCommand = _commandFactory.Get<TrackEndRoundCommand>();
			trackEndRoundCommand.Execute(resultsParameters, true);
		}
	}
}
