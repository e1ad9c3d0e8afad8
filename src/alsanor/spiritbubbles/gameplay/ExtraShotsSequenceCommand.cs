/*
 * Runs the extra-shots offer as an async command. It builds the package config, shows the modal
 * dialog and waits for a result, setting HasPurchased only when that result is BuyPackage. While
 * it waits, an objective change that leaves objectives complete dismisses the dialog and sets
 * ShouldRestartDueToObjectiveComplete. Unscaled updates add a GameLogic pause once 20 seconds
 * pass. Before the command ends, it lifts that pause and removes both listeners.
 */
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;
using ColorGroup = alsanor.spiritbubbles.gameplay.config.ColorGroup;

namespace alsanor.spiritbubbles.gameplay
{
	public class ExtraShotsSequenceCommand : AsyncCommand
	{
		private const float TIME_OUT = 20f;

		[Inject]
		public CommandFactory _commandFactory { private get; set; }

		[Inject]
		public GameplaySignals _gameplaySignals { private get; set; }

		[Inject]
		public IUpdateEngine _updateEngine { private get; set; }

		[Inject]
		public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

		[Inject]
		public ObjectivesModel _objectivesModel { private get; set; }

		public bool HasPurchased { get; private set; }
		public bool ShouldRestartDueToObjectiveComplete { get; private set; }

		private float _timeOutCountdown;
		private bool _isPausedDueToTimeOut;
		/// <summary>
		/// Set when objectives complete before a dialog instance can be found, so the configure
		/// callback dismisses the dialog as soon as it appears.
		/// </summary>
		private bool _shouldDismissOnAppearance;

		public ExtraShotsSequenceCommand() : base()
		{
		}

		protected override IEnumerator Run ()
		{
			_gameplaySignals.objectiveStateChangedSignal.AddListener(HandleObjectiveStateChanged);
			_updateEngine.UnscaledUpdateSignal.AddListener(HandleUnscaledUpdate);
			HasPurchased = false;

			GameplayExtraShotsDialogRoot.ExtraShotsPanelConfig extraShotsPanelConfig = _commandFactory.Get<PrepareExtraShotsPanelConfigCommand>().Execute();

			var dialogCommand = _commandFactory.Get<ShowModalDialogCommand<GameplayExtraShotsDialogRoot, GameplayExtraShotsDialogRoot.Result>>();

			yield return dialogCommand.ExecuteAsync((GameplayExtraShotsDialogRoot root) =>
				{
					root.ConfigureExtraShotsPanel(extraShotsPanelConfig);

					// A deferred dismissal still lets ExecuteAsync return, with Cancel as the
					// result.
					if (_shouldDismissOnAppearance)
						root.Dismiss(GameplayExtraShotsDialogRoot.Result.Cancel);
				});

			if (dialogCommand.UserAction == GameplayExtraShotsDialogRoot.Result.BuyPackage)
				HasPurchased = true;
			
			// Lifts only the timeout pause that this command added; the dialog's purchase routines
			// add and remove their own pauses.
			if (_isPausedDueToTimeOut)
			{
				_gameplayNoAllocCommands.RemovePauseStateCommand.Execute(PauseReason.GameLogic);
			}

			_gameplaySignals.objectiveStateChangedSignal.RemoveListener(HandleObjectiveStateChanged);
			_updateEngine.UnscaledUpdateSignal.RemoveListener(HandleUnscaledUpdate);
		}

		private void HandleObjectiveStateChanged()
		{
			if (_objectivesModel.IsComplete)
			{
				ShouldRestartDueToObjectiveComplete = true;
				HideExtraShotsPanel();
			}
		}

		private void HideExtraShotsPanel()
		{
			// Without a live dialog, the dismissal is deferred through _shouldDismissOnAppearance.
			var panel = SceneRoot.GetInstance<GameplayExtraShotsDialogRoot>();
			if (panel)
				panel.Dismiss(GameplayExtraShotsDialogRoot.Result.Cancel);
			else
				_shouldDismissOnAppearance = true;
		}

		private void HandleUnscaledUpdate (float dt)
		{
			_timeOutCountdown += dt;

			// The flag limits this to a single pause. At a dt of 0.016 the countdown passes 20 on
			// frame 1251, and later frames change nothing.
			if (_timeOutCountdown > TIME_OUT && !_isPausedDueToTimeOut)
			{
				_isPausedDueToTimeOut = true;
				_gameplayNoAllocCommands.AddPauseStateCommand.Execute(PauseReason.GameLogic);
			}
		}
	}
}
