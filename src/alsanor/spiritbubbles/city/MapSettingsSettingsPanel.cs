/*
 * Links the audio and notification toggles of the settings page to the audio engine and the user
 * settings service. Configure must run once before use. After that, each toggle writes its new
 * value straight through, and each notification toggle shows the inverse of the stored opt-out
 * flag.
 */
using UnityEngine;
using UnityEngine.UI;

using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.city {
	public class MapSettingsSettingsPanel : MonoBehaviour {
		public Toggle musicToggle;
		public Toggle sfxToggle;

		public RectTransform notificationsPanel;
		public Toggle lifesRefilledNotificationsToggle;
		public Toggle factoriesFullNotificationsToggle;
		public Toggle dailyChallengeNotificationsToggle;

		IAudioEngine _audioEngine;
		application.IUserSettingsService _userSettingsService;

		public void Configure(IAudioEngine audioEngine, application.IUserSettingsService userSettingsService) {
			_audioEngine = audioEngine;
			_userSettingsService = userSettingsService;

			SetupAudioToggles();
			SetupNotificationToggles();
		}

		void SetupAudioToggles() {
			musicToggle.onValueChanged.AddListener(HandleToggleMusic);
			sfxToggle.onValueChanged.AddListener(HandleToggleSFX);

			// The listeners are already attached, so if setting isOn changes the toggle, the
			// handler writes the same value back to the audio engine.
			musicToggle.isOn = _audioEngine.IsMusicOn();
			sfxToggle.isOn = _audioEngine.IsSfxOn();
		}

		void HandleToggleMusic(bool value) {
			_audioEngine.ToggleMusicVolume(value);
		}

		void HandleToggleSFX(bool value) {
			_audioEngine.ToggleSfxVolume(value);
		}

		void SetupNotificationToggles() {
			bool showNonFunctionality = FeatureFlagsContainer.Instance.localNotifications;
			// When the flag is off the panel is hidden, but its toggles are still initialized
			// below.
			notificationsPanel.gameObject.SetActive( showNonFunctionality );
			
			// isOn is set before the listener is added, so initializing it writes nothing back.
			// For example, an opt-out of true shows the toggle off.
			lifesRefilledNotificationsToggle.isOn = !_userSettingsService.GetNotificationOptOutFor( application.NotificationReason.LivesRefilled );
			lifesRefilledNotificationsToggle.onValueChanged.AddListener( HandleToggleNotificationLifesRefilled );

			factoriesFullNotificationsToggle.isOn = !_userSettingsService.GetNotificationOptOutFor( application.NotificationReason.FactoriesFull );
			factoriesFullNotificationsToggle.onValueChanged.AddListener( HandleToggleNotificationFactoriesFull );

			dailyChallengeNotificationsToggle.isOn = !_userSettingsService.GetNotificationOptOutFor( application.NotificationReason.DailyChallenge );
			dailyChallengeNotificationsToggle.onValueChanged.AddListener( HandleToggleNotificationDailyChallenge );
		}

		void HandleToggleNotificationLifesRefilled(bool value) {
			// A toggle that is on means opted in, so the stored opt-out value is the inverse.
			_userSettingsService.SetNotificationOptOutFor( NotificationReason.LivesRefilled, !value );
		}

		void HandleToggleNotificationFactoriesFull(bool value) {
			_userSettingsService.SetNotificationOptOutFor( NotificationReason.FactoriesFull, !value );
		}

		void HandleToggleNotificationDailyChallenge(bool value) {
			_userSettingsService.SetNotificationOptOutFor( NotificationReason.DailyChallenge, !value );
		}
	}
}
