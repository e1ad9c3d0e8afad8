/*
 * Manages the player's social sign-in, with Google Play Games as the primary identity and Facebook
 * as a secondary one, through an IdentityService. Initialize must run before any validation;
 * Cleanup drops the providers and all signal listeners. Each validation, silent or forced, ends in
 * HandleIdentityCallback, which either accepts a conflict's new passport or processes the result:
 * it sets the sync flag, persists a rejected forced login, updates LoginState and dispatches
 * LoginStateChanged, then ConflictResolutionComplete.
 */
using UnityEngine;
using Alsanor.CoreServices.Identity;
using Alsanor.CoreServices.Serializer;
using Alsanor.FBAnalytics;
using Alsanor.Lambda.Control.Monad;
using Alsanor.Lambda.Data;
using Alsanor.Services.Identity;
using static Alsanor.Services.SBS;
using static Alsanor.ThreadSafe.Unity3D;
using Alsanor.Tracking;
using Alsanor.Signals;
using Alsanor.Utils;
using FacebookException = Facebook.Unity.FacebookException;
using Paths = Alsanor.ThreadSafe.Unity3D.Paths;
using AuthenticationResultHandler = Alsanor.Services.Identity.AuthenticationResultHandler;
using IdentityResult = Alsanor.Services.Identity.IdentityResult;
using GooglePlayIdentityProvider = Alsanor.Services.Identity.GooglePlayIdentityProvider;
using LocalHistory = alsanor.spiritbubbles.application.LocalHistory;

namespace alsanor.spiritbubbles {
	public class SocialIdentityService : MonoBehaviour, ISocialIdentityService {

        private LoginState _loginState;
		public LoginState LoginState
        {
            get
            {
                // Either the stored state or the Play Games platform reporting authentication is
                // enough to count as logged in.
                if (_loginState == LoginState.LoggedIn ||
                    GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
                {
                    return LoginState.LoggedIn;
                }
                else
                {
                    return LoginState.LoggedOut;
                }
            }
            private set
            {
                _loginState = value;
            }
        }

        private readonly Signal _loginStateChanged = new Signal ();
        public Signal LoginStateChanged {
            get {
                return _loginStateChanged;
            }
        }

        private readonly Signal _conflictResolutionComplete = new Signal ();
        public Signal ConflictResolutionComplete {
            get
            {
                return _conflictResolutionComplete;
            }
        }

        /// <summary>
        /// Set true only after a verified or changed identity result, false for other results and
        /// on Initialize or Cleanup.
        /// </summary>
        public bool ShouldTrySyncUserData { get; set; }

		private GooglePlayIdentityProvider _googlePlayIdentityProvider;
		private IIdentityProvider _primaryIdentityProvider;
		private FacebookIdentityProvider _facebookIdentityProvider;
		private IdentityService _identityService;
		/// <summary>
		/// True while a non-silent validation is pending; checked and cleared in
		/// ContinueWithIdentityResult.
		/// </summary>
		private bool _currentValidationForced;
		/// <summary>
		/// Not reset by Cleanup, so the first automatic attempt happens once per instance.
		/// </summary>
		private bool _didFirstTry;

		public void Initialize() {
			SetupIdentity();
			ShouldTrySyncUserData = false;
		}

		public void Cleanup(bool triggeredManually) {
			_googlePlayIdentityProvider = null;
			_primaryIdentityProvider = null;
			_facebookIdentityProvider = null;
			// After this, any validation needs Initialize again, since the providers and service
			// are null.
			_identityService = null;

			_loginStateChanged.RemoveAllListeners ();
            _conflictResolutionComplete.RemoveAllListeners ();

			ShouldTrySyncUserData = false;
		}

		public void TryFirstLoginOrSilentResignIn() {
			if (CanValidate() && !_didFirstTry)
			{
				_didFirstTry = true;
				// Runs silently when an earlier forced login was rejected and saved, so the player
				// is not prompted again automatically.
				ValidateIdentities(LocalHistory.Instance.wasFirstLoginRejected);
			}
		}

		public void Login() {
			// Non-silent, so a rejection of this attempt is persisted as wasFirstLoginRejected.
			ValidateIdentities(false);
		}

		public void Logout() {
            SBDebug.AddBreadcrumb("SOCIAL ID SERVICE : SIGNING OUT ...");

            GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
		    this.LoginState = LoginState.LoggedOut;         
		    LoginStateChanged.Dispatch();
		}

		private bool CanValidate() {
			// Validation requires an authenticated SBS session.
			return Alsanor.Services.SBS.Authentication.IsAuthenticated();
		}

		public void AssociateFacebookId(string id, string userName, string token = null) {
			_facebookIdentityProvider.setFacebookUser(id, userName, token);
			// Silent validation, so a rejection here is not persisted.
			ValidateIdentities(true);
		}

		private void SetupIdentity() {
			_googlePlayIdentityProvider = new GooglePlayIdentityProvider();
			// Only Google Play is primary; Facebook is passed in the secondary list.
			_primaryIdentityProvider = _googlePlayIdentityProvider;

			Debug.Log("Identity provider: " + _primaryIdentityProvider.Id);

			_facebookIdentityProvider = new FacebookIdentityProvider();

			_identityService = new IdentityService(
				Alsanor.Services.SBS.IdentityServiceIntegration,
				new PrimaryIdentityProvider(_primaryIdentityProvider),
				new System.Collections.Generic.List<IIdentityProvider> { _facebookIdentityProvider },
				HandleIdentityCallback,
				Paths.ApplicationDataPath
			);
		}

		private void ValidateIdentities(bool silent) {
			_googlePlayIdentityProvider.Silent = silent;
			// Records whether this run was forced so the callback knows whether to persist a
			// rejection.
			_currentValidationForced = !silent;
			_identityService.ValidateIdentities();
		}

		private void HandleIdentityCallback(Either<IdentityResult, IdentityConflict> identityConflict) {
			// Either.From calls exactly one branch: a result goes to ContinueWithIdentityResult, a
			// conflict to ResolveConflicts.
			Either.From(identityConflict, result => ContinueWithIdentityResult(result), conflict => ResolveConflicts(conflict));
		}

        private Unit ResolveConflicts (IdentityConflict conflict)
        {
            SBDebug.AddBreadcrumb ("SOCIAL ID SERVICE: SHOULD RESOLVE CONFLICTS " + conflict.ConflictType);
            // Every conflict, whatever its type, is resolved in favour of the new passport.
            conflict.ContinueWith (conflict.NewPassport);
            return Unit.Default;
        }

        private Unit ContinueWithIdentityResult(IdentityResult result) {
            SBDebug.AddBreadcrumb("SOCIAL ID SERVICE: CONTINUE WITH SBS USER ID "  + Alsanor.Services.SBS.Authentication.GetUserContext().user_id);

            // After any result, later validations through this provider run silently until
            // ValidateIdentities(false) sets it again.
            _googlePlayIdentityProvider.Silent = true;

			switch (result) {
                case IdentityResult.IdentityVerifiedFirstTime:
                case IdentityResult.IdentityVerified:
                case IdentityResult.IdentityChanged:
                case IdentityResult.IdentityChangedToNew: {
                    ShouldTrySyncUserData = true;
                    break;
                }
                default: {
                    ShouldTrySyncUserData = false;
                    break;
                }
            }
            
            if (_currentValidationForced) {
                // Example: Login() yields IdentityUnverified, so the flag is saved and later
                // TryFirstLoginOrSilentResignIn calls validate silently.
                bool wasFirstLoginRejected = result == IdentityResult.IdentityUnverified ||
                                             result == IdentityResult.NoPrimaryIdentity;

                if (wasFirstLoginRejected) {
                    SBDebug.AddBreadcrumb("SOCIAL ID SERVICE: FIRST LOGIN REJECTED -> PERSIST");
                    
                    LocalHistory.Instance.wasFirstLoginRejected = true;
                    LocalHistory.Save();
                }
			}

			// Cleared for every result, forced or not.
			_currentValidationForced = false;
		    SetLoginStatus(result);
            SBDebug.AddBreadcrumb("ContinueWithIdentityResult. SBS USER ID " + Alsanor.Services.SBS.Authentication.GetUserContext().user_id);
            // Dispatched after every result, following LoginStateChanged from SetLoginStatus.
            ConflictResolutionComplete.Dispatch();
            return Unit.Default;
        }

        private void SetLoginStatus(IdentityResult result)
        {
			switch (result) {
                // Results not listed here leave LoginState unchanged, yet LoginStateChanged is
                // still dispatched.
                case IdentityResult.NoPrimaryIdentity:
                case IdentityResult.IdentityUnverified:
                    this.LoginState = LoginState.LoggedOut;
                    break;
                case IdentityResult.IdentityVerified:
                case IdentityResult.IdentityVerifiedFirstTime:
                case IdentityResult.IdentityChanged:
                case IdentityResult.IdentityChangedToNew:
                // IdentityChangedFromNone logs in here but leaves ShouldTrySyncUserData false.
                case IdentityResult.IdentityChangedFromNone:
                    this.LoginState = LoginState.LoggedIn;
                    break;
            }
            SBDebug.AddBreadcrumb ("SOCIAL ID SERVICE: RESULT = " + result + " -> STATE = " + this.LoginState);
            LoginStateChanged.Dispatch ();
        }
	}
}
