/*
 * Controls the pause dialog. After injection it wires the panel's buttons and audio toggles, and
 * syncs the toggles with the audio engine's current state. Each button closes the dialog with a
 * UserAction that the caller reads back. Configure fills the tier header and the objective text
 * from the start parameters. Back and Continue both resume, while Restart only dismisses once
 * spending a life succeeds.
 */
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.city;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
	public class GameplayPauseDialogRoot : AnimatedModalSceneRoot<GameplayPauseDialogRoot.UserAction>
	{
		public enum UserAction
		{
			Continue,
			Restart,
			Quit,
		}

		public GameplayPausePanelView pausePanel;

	    public Camera uiCamera;

		[Inject] public CommandFactory _commandFactory { private get; set; }
		[Inject] public IAudioEngine _audioEngine { private get; set; }
		[Inject] public UserDataModel _userDataModel { private get; set; }
		[Inject] public LevelModel _levelModel { private get; set; }

		public override void OnPostConstruct()
		{
			base.OnPostConstruct();

			pausePanel.restartButton.AddClickListener(HandleRestartButton);
			pausePanel.quitButton.AddClickListener(HandleQuitButton);
			pausePanel.continueButton.AddClickListener(HandleContinueButton);

			pausePanel.musicToggle.onValueChanged.AddListener(HandleToggleMusic);
			pausePanel.sfxToggle.onValueChanged.AddListener(HandleToggleSFX);
			// The listeners are added before isOn is set, so if the engine state differs from the
			// toggle's default, setting it here also invokes the toggle handlers with the engine's
			// own values.
			pausePanel.musicToggle.isOn = _audioEngine.IsMusicOn();
			pausePanel.sfxToggle.isOn = _audioEngine.IsSfxOn();
		}

		public override void SetZIndex(int index)
		{
			base.SetZIndex(index);
            // Keeps the dialog's UI camera depth in step with its z index, shifted by the base
            // offset so the camera orders with the canvas.
            uiCamera.depth = index + CANVAS_Z_INDEX_OFFSET;
		}

		public void Configure(GameplayStartParameters gameplayStartParameters, ObjectiveType objectiveType, int objectiveGoal)
		{
			var path = gameplayStartParameters.tierPath;
			// The tier header is set up only for a valid tier path; otherwise the panel keeps
			// whatever header it already had.
			if (path.IsValid())
			{
				var showFeature = _userDataModel.progress.IsFeatureUnlocked(UnlockableFeatures.TIERS);
				pausePanel.SetupLabel(path, gameplayStartParameters.levelNumberText, showFeature);
			}
			pausePanel.SetLevelObjective(objectiveType, objectiveGoal);
		}

		/// <summary>
		/// Treats the hardware back button as Continue and reports it as handled.
		/// </summary>
		protected override bool HandleBackButton()
		{
			Dismiss(UserAction.Continue);
			return true;
		}

		void HandleContinueButton()
		{
			Dismiss(UserAction.Continue);
		}

		void HandleQuitButton()
		{
			Dismiss(UserAction.Quit);
		}

		void HandleRestartButton()
		{
			var trySpendingLifeCommand = _commandFactory.Get<TrySpendingLifeCommand>();
			trySpendingLifeCommand.ExecuteAsync(_levelModel.gameplayParameters);
			
			// If no life could be spent, the dialog stays open and the player remains paused.
			if (trySpendingLifeCommand.WasSuccessful)
			{
				Dismiss(UserAction.Restart);
			}
		}

		void HandleToggleMusic(bool value)
		{
			_audioEngine.ToggleMusicVolume(value);
		}

		void HandleToggleSFX(bool value)
		{
			_audioEngine.ToggleSfxVolume(value);
		}
	}
}
