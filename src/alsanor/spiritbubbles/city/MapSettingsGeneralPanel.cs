/*
 * General page of the settings menu. Configure stores the services, binds the settings and
 * language buttons to signals, and then sets up help, language, build info, social login and the
 * score panel. After that, Update rebuilds the social login button every frame from the identity
 * service's login state. Configure must therefore run before the first Update, or the service and
 * button fields are null.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using Facebook.Unity;

using Versioning;
using static Alsanor.Services.SBS;
using application = alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.city {
	public class MapSettingsGeneralPanel : MonoBehaviour {
		public Button connectGooglePlayButton;
		public Button settingsButton;
		
		public RectTransform helpshiftPanel;
		public Button helpshiftHelpButton;
		
		public Button creditsButton;

		//Language Panel
		public RectTransform languagePanel;
		public Button languageButton;
		public Text languageButtonLabel;
		
		//Personal Panel
		public TextMeshProUGUI versionLabel;
		public TextMeshProUGUI userIdLabel;
		public MapSettingsSocialLoginButton googlePlayButton;
		public MapSettingsSocialLoginButton gameCenterButton;

		public application.FacebookPanel facebookPanel;
		public TextMeshProUGUI socialLoginInfoLabel;


		/// <summary>
		/// MapSettingsDialogRoot listens to these signals: settings switches its view, and language
		/// opens the language picker.
		/// </summary>
		public ButtonSignal settingsPressedSignal = new ButtonSignal();
		public ButtonSignal languagePressedSignal = new ButtonSignal();

		IHelpshiftService _helpshiftService;
		ISocialIdentityService _socialIdentityService;

		application.FacebookUIDataProvider _facebookDataProvider;

		MapSettingsSocialLoginButton _socialLoginButton;

		public void Configure(IHelpshiftService helpshiftService, ISocialIdentityService socialIdentityService, application.FacebookUIDataProvider facebookDataProvider) {
			_helpshiftService = helpshiftService;
			_socialIdentityService = socialIdentityService;
			_facebookDataProvider = facebookDataProvider;

			// The button is turned off here and nothing in this class turns it back on.
			connectGooglePlayButton.interactable = false;

			settingsPressedSignal.BindToButton(settingsButton);
			languagePressedSignal.BindToButton(languageButton);

			SetupHelpshift();
			SetupLocalization();
			SetupBuildInfo();

			SetupSocialLogin();
			SetupFacebookLogin();
		}

		void SetupSocialLogin() {
			googlePlayButton.gameObject.SetActive(false);
			gameCenterButton.gameObject.SetActive(false);

			// Only the Google Play button is shown and used; the Game Center button stays hidden.
			googlePlayButton.gameObject.SetActive(true);
			_socialLoginButton = googlePlayButton;
			if(_socialLoginButton != null) {
				_socialLoginButton.button.AddClickListener(HandleSocialButton);
			}
		}

		void SetupFacebookLogin() {
			facebookPanel.Configure(_facebookDataProvider);
		}
		
		#region Helpshift
		void SetupHelpshift() {
			helpshiftHelpButton.AddClickListener(HelpshiftFAQButtonPressed);
			// The click listener is added in both cases; when the flag is off, the whole panel is
			// hidden instead.
			if(!FeatureFlagsContainer.Instance.helpshift)
				helpshiftPanel.gameObject.SetActive(false);
		}

		void HelpshiftFAQButtonPressed() {
			_helpshiftService.ShowFAQ();
		}
		#endregion
		#region Localization
		void SetupLocalization() {
			// With the flag off, the language label is never set.
			if(!FeatureFlagsContainer.Instance.languageSwitch) {
				languagePanel.gameObject.SetActive(false);
				return;
			} else {
				UpdateLanguageButton();
			}
		}

		/// <summary>
		/// This is public so the dialog can refresh the label after the user picks a language.
		/// </summary>
		public void UpdateLanguageButton() {
			LocalizationConstants.Language currentLanguage = LocalizationService.GetCurrentLanguage();
			
			languageButtonLabel.text = "Language: " + LocalizationConstants.LanguageKeyToFullName( currentLanguage );
		}
		#endregion

		#region Social Login

		/// <summary>
		/// From LoggedOut or LoginFailed it starts a login and disables the button; the next Update
		/// enables it again unless the state is LoggingIn. From LoggedIn it logs out. In any other
		/// state a click does nothing.
		/// </summary>
		void HandleSocialButton() {
			LoginState loginState = _socialIdentityService.LoginState;
			if (loginState == LoginState.LoggedOut || loginState == LoginState.LoginFailed) {
				_socialIdentityService.Login();
				_socialLoginButton.button.interactable = false;
			} else if (loginState == LoginState.LoggedIn) {
				_socialIdentityService.Logout();
			}
		}

		/// <summary>
		/// The label and interactivity depend only on the current state. For example, LoginFailed
		/// shows the same login text as LoggedOut.
		/// </summary>
		void Update() {
			socialLoginInfoLabel.text = L.Format(LocaKeys.SETTINGS_login_to_save);
			LoginState loginState = _socialIdentityService.LoginState;
			_socialLoginButton.button.interactable = loginState != LoginState.LoggingIn;

			if(loginState == LoginState.LoggedIn)
				_socialLoginButton.label.text = L.Format(LocaKeys.SETTINGS_logout);
			else if(loginState == LoginState.LoggingIn)
				_socialLoginButton.label.text = L.Format(LocaKeys.SETTINGS_logging_in);
			else
				_socialLoginButton.label.text = L.Format(LocaKeys.SETTINGS_login);
		}

		#endregion

		void SetupBuildInfo() {
			// The user id comes from the authentication context's user_id.
			userIdLabel.text = L.Format(LocaKeys.SETTINGS_sbs_user_id, Authentication.GetUserContext().user_id);
			versionLabel.text = L.Format(LocaKeys.SETTINGS_version, BuildInfo.AsPlayerInfoString());
		}
	}
}
