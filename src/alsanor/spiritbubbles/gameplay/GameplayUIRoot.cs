/*
 * Gameplay HUD root that connects game logic and three views through GameplayUISignals. toUI
 * signals are routed to the top, score-modifier and bottom views, and button presses go out as
 * fromUI dispatches of boost and pause events. OnPostConstruct subscribes the handlers, sets up
 * each boost button from the user's inventory and unlocked features, registers with
 * BackButtonHandler and sets the UI camera depth; OnDestroy removes the signal subscriptions and
 * the back-button registration. Boost buttons are found by BoostType through one switch, shared by
 * unlock handling and highlight queries.
 */
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.city;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
	public class GameplayUIRoot : SceneRoot, IBackButtonHandler
	{
		public GameplayTopView topView;
		public GameplayScoreModifiersView scoreModifiersView;
		public GameplayBottomView bottomView;

	    public Camera uiCamera;

		[Inject] public UserDataModel _userDataModel { private get; set; }
		[Inject] public GameplayUISignals _gameplayUISignals { private get; set; }

		[Inject] public FeatureFlags _featureFlags { protected get; set; }

		public override void OnPostConstruct()
		{
			_gameplayUISignals.toUI.updateObjectiveProgress.AddListener(HandleUpdateObjectiveProgress);
			_gameplayUISignals.toUI.updateScore.AddListener(HandleUpdateScore);
			_gameplayUISignals.toUI.updateScoreCombo.AddListener(HandleUpdateScoreCombo);
			_gameplayUISignals.toUI.updateScoreChain.AddListener(HandleUpdateScoreChain);
			_gameplayUISignals.toUI.setBoostButtonActiveMode.AddListener(HandleSetBoostButtonActiveMode);
			_gameplayUISignals.toUI.unlockBoostButton.AddListener(HandleUnlockBoostButton);
			_gameplayUISignals.toUI.setCompanionPowerUpType.AddListener(HandleSetCompanionPowerUpType);
			_gameplayUISignals.toUI.setCompanionGaugeProgress.AddListener(HandleSetCompanionGaugeProgress);
			_gameplayUISignals.toUI.setCompanionGaugeEnabled.AddListener(HandleSetCompanionGaugeEnabled);
			_gameplayUISignals.toUI.setPauseButtonEnabled.AddListener(HandleSetPauseButtonEnabled);
		    _gameplayUISignals.toUI.updateGatheredResources.AddListener(HandleUpdateGatheredResources);

			// UI-side inputs: the pause request arrives through the bottom view's own signal,
			// while boosts use each button's onClick.
			bottomView.pauseButtonSignal.AddListener (HandlePauseButton);
			bottomView.removeHingeButton.button.onClick.AddListener (HandleRemoveHingeButton);
			bottomView.fireballButton.button.onClick.AddListener (HandleFireballButton);
			bottomView.bombRushButton.button.onClick.AddListener (HandleBombRushButton);

			bottomView.removeHingeButton.SetupWithUserInventory (_userDataModel.GetInventory ());
			bottomView.fireballButton.SetupWithUserInventory (_userDataModel.GetInventory ());
			bottomView.bombRushButton.SetupWithUserInventory (_userDataModel.GetInventory ());
			
			// Unlock flags are read once here; a boost unlocked later in the level arrives through
			// the unlockBoostButton signal instead.
			var removeHingeBoostIsUnlocked = _userDataModel.progress.IsFeatureUnlocked (UnlockableFeatures.REMOVE_HINGE_BOOST);
			var fireballBoostIsUnlocked = _userDataModel.progress.IsFeatureUnlocked (UnlockableFeatures.FIREBALL_BOOST);
			var bombRushBoostIsUnlocked = _userDataModel.progress.IsFeatureUnlocked (UnlockableFeatures.BOMB_RUSH_BOOST);

			bottomView.removeHingeButton.SetupIsUnlocked(removeHingeBoostIsUnlocked);
			bottomView.fireballButton.SetupIsUnlocked(fireballBoostIsUnlocked);
			bottomView.bombRushButton.SetupIsUnlocked(bombRushBoostIsUnlocked);

			// Pairs with the pop in OnDestroy, so this root is registered for back presses only
			// while it exists.
			BackButtonHandler.PushBackButtonHandler (this);

		    // Camera depth is derived from this scene root via the helper rather than set to a
		    // fixed value.
		    uiCamera.depth = UICameraDepthHelper.GetUICameraDepthViaSceneRoot(this);
		}

		void OnDestroy()
		{
			// Handlers are removed from the injected signals so they are not invoked on this
			// object after it is destroyed.
			bottomView.removeHingeButton.button.onClick.RemoveListener (HandleRemoveHingeButton);
			bottomView.fireballButton.button.onClick.RemoveListener (HandleFireballButton);
			bottomView.pauseButtonSignal.RemoveListener (HandlePauseButton);

			_gameplayUISignals.toUI.updateObjectiveProgress.RemoveListener(HandleUpdateObjectiveProgress);
			_gameplayUISignals.toUI.updateScore.RemoveListener(HandleUpdateScore);
			_gameplayUISignals.toUI.updateScoreCombo.RemoveListener(HandleUpdateScoreCombo);
			_gameplayUISignals.toUI.updateScoreChain.RemoveListener(HandleUpdateScoreChain);
			_gameplayUISignals.toUI.setBoostButtonActiveMode.RemoveListener(HandleSetBoostButtonActiveMode);
			_gameplayUISignals.toUI.unlockBoostButton.RemoveListener(HandleUnlockBoostButton);
			_gameplayUISignals.toUI.setCompanionPowerUpType.RemoveListener(HandleSetCompanionPowerUpType);
			_gameplayUISignals.toUI.setCompanionGaugeProgress.RemoveListener(HandleSetCompanionGaugeProgress);
			_gameplayUISignals.toUI.setCompanionGaugeEnabled.RemoveListener(HandleSetCompanionGaugeEnabled);
			_gameplayUISignals.toUI.setPauseButtonEnabled.RemoveListener(HandleSetPauseButtonEnabled);
		    _gameplayUISignals.toUI.updateGatheredResources.RemoveListener(HandleUpdateGatheredResources);

			BackButtonHandler.PopBackButtonHandler (this);
		}

		/// <summary>
		/// The three boost handlers differ only in the BoostType they dispatch on the shared
		/// boostButtonPressed signal.
		/// </summary>
		void HandleRemoveHingeButton()
		{
			_gameplayUISignals.fromUI.boostButtonPressed.Dispatch(BoostType.RemoveHinge);
		}

		void HandleFireballButton()
		{
			_gameplayUISignals.fromUI.boostButtonPressed.Dispatch(BoostType.Fireball);
		}

		void HandleBombRushButton()
		{
			_gameplayUISignals.fromUI.boostButtonPressed.Dispatch(BoostType.BombRush);
		}

		void HandlePauseButton()
		{
			_gameplayUISignals.fromUI.pauseButtonPressed.Dispatch();
		}

		/// <summary>
		/// The toUI handlers from here on only pass the signal arguments to the matching view.
		/// </summary>
		void HandleUpdateObjectiveProgress(ObjectiveType objectiveType, int progress, int goal)
		{
			topView.UpdateObjectiveProgress(objectiveType, progress, goal);
		}

		void HandleUpdateScore(int score)
		{
			topView.UpdateScore(score);
		}

		void HandleUpdateScoreCombo(float modifier)
		{
			scoreModifiersView.UpdateCombo(modifier);
		}

		void HandleUpdateScoreChain(int chainIndex)
		{
			scoreModifiersView.UpdateChain(chainIndex);
		}

		void HandleSetBoostButtonActiveMode(BoostType boostType, bool isEnabled)
		{
			bottomView.SetBoostButtonActiveMode(boostType, isEnabled);
		}

		/// <summary>
		/// Only unlocks. GetBoostButton throws for a BoostType that has no button.
		/// </summary>
		void HandleUnlockBoostButton(BoostType boostType)
		{
			var boostButton = GetBoostButton(boostType);
			boostButton.SetupIsUnlocked(true);
		}

		void HandleSetCompanionPowerUpType(PowerUpType type)
		{
			bottomView.companionGaugeView.SetPowerUpIcon(type);
		}

		void HandleSetCompanionGaugeProgress(float progress)
		{
			bottomView.companionGaugeView.SetProgress(progress);
		}

		/// <summary>
		/// Toggles the whole gauge object, so icon and fill keep their values while it is hidden.
		/// </summary>
		void HandleSetCompanionGaugeEnabled(bool isEnabled)
		{
			bottomView.companionGaugeView.gameObject.SetActive(isEnabled);
		}

		/// <summary>
		/// This flag also gates the back button through OnBackButton.
		/// </summary>
		void HandleSetPauseButtonEnabled(bool isEnabled)
		{
			bottomView.pauseButton.interactable = isEnabled;
		}

	    public void HandleUpdateGatheredResources(ResourceCollection gatheredResources)
	    {
	        topView.UpdateGatheredResources(gatheredResources);
	    }

		public void OnBackButton()
		{
			// A back press pauses only while the pause button is interactable, so disabling pause
			// also disables pausing by back button.
			if (bottomView.pauseButton.interactable)
			{
				HandlePauseButton();
			}
		}

		/// <summary>
		/// Returns the boost button's highlight area rather than the button's own transform.
		/// </summary>
		public RectTransform GetBoostButtonRectTransform(BoostType boostType)
		{
			GameplayBoostButton boostButton = GetBoostButton(boostType);
			return boostButton.GetHighlightArea();
		}

		GameplayBoostButton GetBoostButton(BoostType boostType)
		{
			switch (boostType)
			{
				case BoostType.RemoveHinge:
					return bottomView.removeHingeButton;
				case BoostType.Fireball:
					return bottomView.fireballButton;
				case BoostType.BombRush:
					return bottomView.bombRushButton;
				default:
					// Any BoostType other than the three with buttons throws.
					throw new UnityException("Invalid bost type: " + boostType);
			}
		}
	}
}
