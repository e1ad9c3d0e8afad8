/*
 * Wraps the Facebook Unity SDK: it initializes the SDK, keeps LoginState in step with
 * FB.IsLoggedIn, and announces logins and logouts through signals. Login sets LoggingIn and waits
 * for the SDK callback. That callback records the user id for tracking, links it to the social
 * identity service, refreshes the state and then dispatches LoginCompleteSignal. Logout runs
 * synchronously and dispatches LogoutCompleteSignal at once.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using Alsanor.Signals;
using Alsanor.Sso;
using Alsanor.Tracking;
using alsanor.spiritbubbles;

namespace alsanor.spiritbubbles.application {
    public class FacebookService : MonoBehaviour, IFacebookService {
        
        private static readonly List<string> DEFAULT_PERMISSIONS = new List<string> { "public_profile,email,user_friends" };

        public string UserId {
            // Read from the current access token on every access, so it is an empty string
            // whenever no token exists.
            get { return GetUserId(); }
        }

        public LoginState LoginState { get; private set; }

        public SocialIdentityService socialIdentityService;

        private InitializationState _initializationState;

        public FacebookService() {
            // The signals are created in the constructor, so listeners can subscribe before
            // Initialize runs.
            LoginCompleteSignal = new Signal();
            LogoutCompleteSignal = new Signal();
        }
        
        public void Initialize() {
            SBDebug.AddBreadcrumb("FACEBOOK SERVICE : App Id " + FacebookSettings.AppId);
            
            UpdateState();

            // A second call while the SDK is still initializing does nothing, and an SDK that is
            // already initialized only gets ActivateApp.
            if (_initializationState != InitializationState.Initializing) {
                if (!FB.IsInitialized) {
                    _initializationState = InitializationState.Initializing;
                    InitDelegate InitCallback = OnInitComplete;
                    FB.Init(SbsEnvironment.CurrentFacebookId, 
                            true, 
                            true, 
                            true, 
                            false, 
                            true, 
                            null, 
                            "en_US", 
                            null, 
                            InitCallback);
                }
                else {
                    FB.ActivateApp();
                }
            }
        }

        public void Login() {
            // Calls are discarded while a login is pending or already done.
            if (LoginState == spiritbubbles.LoginState.LoggingIn || LoginState == spiritbubbles.LoginState.LoggedIn) {
                SBDebug.AddBreadcrumb("FACEBOOK SERVICE: Discard FB login, state = " + LoginState);
                return;
            }
            // Set before the request, so FacebookPanel shows the logging-in panel and further
            // Login calls are discarded until OnLoginComplete.
            LoginState = spiritbubbles.LoginState.LoggingIn;
            FB.LogInWithReadPermissions(DEFAULT_PERMISSIONS, OnLoginComplete);
        }

        public void Logout() {
            SBDebug.AddBreadcrumb("FACEBOOK SERVICE : Logging out");
            FB.LogOut();
            Tracking.facebookUserId = null;
            // The state changes before the signal, so listeners, such as the controller clearing
            // the model, already see LoggedOut.
            LoginState = spiritbubbles.LoginState.LoggedOut;
            LogoutCompleteSignal.Dispatch();
        }

        public Signal LoginCompleteSignal { get; private set; }

        public Signal LogoutCompleteSignal { get; private set; }

        private void OnInitComplete() {
            UpdateState();

            if (FB.IsInitialized) {
                _initializationState = InitializationState.Initialized;
                FB.ActivateApp();

                // A session the SDK restored counts as logged in here, so tracking gets the id
                // without any login call.
                if (LoginState == spiritbubbles.LoginState.LoggedIn) {
                    Tracking.facebookUserId = GetUserId();
                }
            }
            else {
                // Resetting to NotInitialized lets a later Initialize call try FB.Init again.
                _initializationState = InitializationState.NotInitialized;
                SBDebug.AddBreadcrumb("FACEBOOK SERVICE: Failed to Initialize the Facebook SDK");
            }
        }

        private void OnLoginComplete(ILoginResult result) {
            if (FB.IsLoggedIn) {
                SBDebug.AddBreadcrumb("FACEBOOK SERVICE: Logged in with UserID: " + GetUserId());
                Tracking.facebookUserId = GetUserId();
                    socialIdentityService.AssociateFacebookId(GetUserId(), "", GetUserTokenString());
            }
            else {
                SBDebug.AddBreadcrumb("FACEBOOK SERVICE: User cancelled login");
            }

            // Runs before the dispatch so listeners see the final state. The signal fires for
            // cancelled logins too.
            UpdateState();
            LoginCompleteSignal.Dispatch();
        }

        private void UpdateState() {
            LoginState = FB.IsLoggedIn ? spiritbubbles.LoginState.LoggedIn : spiritbubbles.LoginState.LoggedOut;
        }

        private static string GetUserId() {
            return AccessToken.CurrentAccessToken == null ? string.Empty : AccessToken.CurrentAccessToken.UserId;
        }
        
        private static string GetUserTokenString() {
            return AccessToken.CurrentAccessToken == null ? string.Empty : AccessToken.CurrentAccessToken.TokenString;
        }
    }
}
