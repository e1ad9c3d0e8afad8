/*
 * Runs the settings menu opened from the map. OnPostConstruct hands the injected services to the
 * general and settings sub-panels, subscribes to their signals and opens on the general view.
 * Close first steps back from Settings to General and dismisses only from General, while the
 * whole-screen button dismisses at once. The language button opens a separate list dialog in a
 * coroutine and applies the chosen language. Custom tween sequences slide the menu in from the
 * left and out again, and fade it on suspend and resume.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Facebook.Unity;

using alsanor.spiritbubbles.gameplay;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.city {
	public class MapSettingsDialogRoot : AnimatedModalSceneRoot {
		/// <summary>
		/// None is the default value of _state, so the first SwitchToState(State.General) is not
		/// rejected as a switch to the same state.
		/// </summary>
		enum State {
			None,
			General,
			Settings
		}

		[Inject]
		public application.FacebookModel _facebookModel { private get; set; }

		[Inject]
		public application.UserDataModel _userDataModel { private get; set; }

		[Inject]
		public IAudioEngine _audioEngine { private get; set; }
		
		[Inject]
		public IHelpshiftService _helpshiftService { private get; set; }

		[Inject]
		public CommandFactory _commandFactory { private get; set; }
		
		[Inject]
		public ISocialIdentityService _socialIdentityService { private get; set; }

		[Inject]
		public application.IUserSettingsService _userSettingsService { private get; set; }

		[Inject]
		public application.IFacebookService _facebookService { private get; set; }
		
		[Inject]
		public application.IImageCacheService _imageCacheService { private get; set; }

		public Button closeButton;
		public Button wholeScreenButton;

		public MapSettingsGeneralPanel generalPanel;
		public MapSettingsSettingsPanel settingsPanel;

		public HelpshiftNotificationBadge notificationBadge;
		/// <summary>
		/// In OnPostConstruct each sprite in this list is given the image cache service.
		/// </summary>
		public List<ImageCacheSpriteBehaviour> imageCacheSprites;
		
		State _state;

		public override void OnPostConstruct() {
			settingsPanel.Configure(_audioEngine, _userSettingsService);
			generalPanel.Configure(_helpshiftService, _socialIdentityService, new application.FacebookUIDataProvider( _facebookService, _facebookModel, _userDataModel));
			
			closeButton.AddClickListener(HandleCloseButton);
			wholeScreenButton.AddClickListener(HandleWholeScreenButton);
			generalPanel.settingsPressedSignal.AddListener(HandleSettingsPressed);
			generalPanel.languagePressedSignal.AddListener(HandleLanguagePressed);

			SwitchToState(State.General);
			notificationBadge.Setup(_helpshiftService);

			foreach(application.ImageCacheSpriteBehaviour sprite in imageCacheSprites)
				sprite.Configure(_imageCacheService);
		}

		void HandleCloseButton() {
			// Closing takes two steps: from Settings it returns to General, and only from General
			// does it dismiss.
			if (_state == State.General)
				Dismiss();
			else
				SwitchToState(State.General);
		}

		/// <summary>
		/// Dismisses from either state, skipping the step back to General.
		/// </summary>
		void HandleWholeScreenButton() {
			Dismiss();
		}

		void HandleSettingsPressed() {
			SwitchToState(State.Settings);
		}

		void HandleLanguagePressed() {
			StartCoroutine( ShowLanguageSelector() );
		}

		/// <summary>
		/// Waits for the list dialog to close. The options are built in the order of
		/// supportedLanguages, so the returned index maps straight back to a language. An index of
		/// -1 means no choice was made, and nothing changes.
		/// </summary>
		IEnumerator ShowLanguageSelector() {
			application.ShowModalDialogCommand<application.GenericListRoot, application.GenericListRoot.UserAction> command = _commandFactory.Get<application.ShowModalDialogCommand<application.GenericListRoot, application.GenericListRoot.UserAction>>();
			yield return command.ExecuteAsync (root => {
				List<string> options = LocalizationConstants.supportedLanguages.ConvertAll( language => LocalizationConstants.LanguageKeyToFullName(language) );
				root.Configure(options);
			});

			int selectedItemIndex = command.UserAction.selectedItemIndex;
			if(selectedItemIndex != -1) {
				// user selected a language
				LocalizationConstants.Language selectedLanguage = LocalizationConstants.supportedLanguages[selectedItemIndex];
				LocalizationService.Instance.PreferredLanguage = selectedLanguage;
				// Refreshes the button text so it names the newly chosen language.
				generalPanel.UpdateLanguageButton();
			}
		}

		void SwitchToState(State newState) {
			// A repeated switch is logged and ignored, and panel visibility stays as it is.
			if (_state == newState) {
				SBDebug.LogWarning("Trying to switch settings to the same state: " + newState);
				return;
			}

			_state = newState;

			switch (_state) {
				case State.General:
					settingsPanel.gameObject.SetActive(false);
					generalPanel.gameObject.SetActive(true);
					break;
				case State.Settings:
					settingsPanel.gameObject.SetActive(true);
					generalPanel.gameObject.SetActive(false);
					break;
				default:
					// Only State.None can reach this branch, because the other two values are
					// handled above.
					throw new UnityException("Unknown state type: " + _state);
			}
		}
		
		/// <summary>
		/// SetUpdate(true) makes these tweens ignore Time.timeScale. With From(), the menu slides
		/// from x = -1500 to its current position over 0.3s, and the open sound plays at time 0.
		/// </summary>
		protected override Sequence CreateOpenSequence() {
			Sequence sequence = DOTween.Sequence();
			sequence.SetRecyclable(true).SetAutoKill(true).SetUpdate(true);

			sequence.Insert(0,
				canvasGroup.transform
					.DOLocalMoveX(-1500, 0.3f, false)
					.From());

			sequence.InsertCallback(0, () => {
				AudioEngine.Instance.PlaySFX(Sounds.UI.MENU_OPEN);
			});

			return sequence;
		}

		/// <summary>
		/// Slides back out to x = -1500 over 0.2s, with no sound.
		/// </summary>
		protected override Sequence CreateCloseSequence() {
			Sequence sequence = DOTween.Sequence();
			sequence.SetRecyclable(true).SetAutoKill(true).SetUpdate(true);

			sequence.Insert(0,
				canvasGroup.transform.DOLocalMoveX(-1500, 0.2f));

			return sequence;
		}

		/// <summary>
		/// Fades out and slides off to the left in 0.1s, and turns off input at the start so no
		/// click lands during the fade.
		/// </summary>
		protected override Sequence CreateSuspendSequence() {
			Sequence sequence = DOTween.Sequence();
			sequence.SetRecyclable(true).SetAutoKill(true).SetUpdate(true);

			sequence.Insert(0, canvasGroup.DOFade(0, 0.1f));
			sequence.Insert(0, canvasGroup.transform.DOLocalMoveX(-1500, 0.1f));
			sequence.InsertCallback(0, () => {
				canvasGroup.interactable = false;
				canvasGroup.blocksRaycasts = false;
			});

			return sequence;
		}

		/// <summary>
		/// Waits 0.2s, then fades in and moves to x = 0 over 0.1s. Input comes back at 0.3s, when
		/// both tweens have ended. The resume target is x = 0, so the resting position of the menu
		/// is taken to be 0.
		/// </summary>
		protected override Sequence CreateResumeSequence() {
			Sequence sequence = DOTween.Sequence();
			sequence.SetRecyclable(true).SetAutoKill(true).SetUpdate(true);
			
			sequence.Insert(0.2f, canvasGroup.DOFade(1, 0.1f));
			sequence.Insert(0.2f, canvasGroup.transform.DOLocalMoveX(0, 0.1f));
			sequence.InsertCallback(0.3f, () => {
				canvasGroup.interactable = true;
				canvasGroup.blocksRaycasts = true;
			});

			return sequence;
		}
	}
}
