/*
 * Keeps the Facebook model in step with the login state that the injected Facebook service
 * reports. On construction it loads data for a session that is already open and subscribes to the
 * login and logout signals. A successful login reloads data, a logout clears the model, and each
 * outcome is sent to TrackFacebookCommand. Loading follows a set order: the player's picture
 * request starts at once, while user data, then friend progress, then friend pictures run one
 * after another inside a single coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
    public class FacebookController : BaseController
    {      
        [Inject]
        public CoroutineRunner _coroutineRunner { private get; set; }
        
        [Inject]
        public CommandFactory _commandFactory { private get; set; }
        
        [Inject]
        public FacebookModel _facebookModel { private get; set; }

        [Inject]
        public IFacebookService _facebookService { private get; set; }

        protected override void OnPostConstruct()
        {
            // Loads here as well as on later logins, because a session restored before
            // construction fires no login signal. Each loader checks the login state itself.
            LoadFacebookData();

            _facebookService.LoginCompleteSignal.AddListener(HandleLoginCompleteSignal);
            _facebookService.LogoutCompleteSignal.AddListener(HandleLogoutCompleteSignal);
        }

        protected override void OnDeconstruct()
        {
            _facebookService.LoginCompleteSignal.RemoveListener(HandleLoginCompleteSignal);
            _facebookService.LogoutCompleteSignal.RemoveListener(HandleLogoutCompleteSignal);
        }

        private void HandleLoginCompleteSignal()
        {
            // The login signal also fires for cancelled logins, so the state decides between
            // reloading data and tracking a failure.
            if (_facebookService.LoginState == LoginState.LoggedIn)
            {
                _commandFactory.Get<TrackFacebookCommand>().Execute("login");
                LoadFacebookData();
            }
            else
            {
                _commandFactory.Get<TrackFacebookCommand>().Execute("login_failed");   
            }
        }

        private void HandleLogoutCompleteSignal()
        {
            _commandFactory.Get<TrackFacebookCommand>().Execute("logout");   
            ClearFacebookData();
        }
        
        private void LoadFacebookData()
        {
            LoadPlayerProfilePicture();
            LoadUserData();
        }

        private void LoadPlayerProfilePicture()
        {
            if (_facebookService.LoginState == LoginState.LoggedIn)
            {
                _commandFactory.Get<FacebookLoadProfilePictureCommand>().ExecuteAsync(_facebookService.UserId);
            }
        }

        private void LoadUserData()
        {
            _coroutineRunner.StartRoutine(LoadUserDataRoutine());
        }

        /// <summary>
        /// User data must finish before progress, because the progress command reads the friend
        /// list that user data fills. Friend pictures come last for the same reason.
        /// </summary>
        private IEnumerator LoadUserDataRoutine()
        {
            if (_facebookService.LoginState == LoginState.LoggedIn)
            {
                yield return _commandFactory.Get<FacebookLoadUserDataCommand>().ExecuteAsync();
                yield return _commandFactory.Get<FacebookLoadUserProgressCommand>().ExecuteAsync();
                LoadFriendProfilePictures();
            }
        }

        private void LoadFriendProfilePictures()
        {
            foreach (FacebookUserData facebookUserData in _facebookModel.friendDataList)
            {
                _commandFactory.Get<FacebookLoadProfilePictureCommand>().ExecuteAsync(facebookUserData.UserId);
            }
        }

        private void ClearFacebookData()
        {
            _facebookModel.CleanUp();
        }
    }
}
