/*
 * Switches between the logged-out, logging-in and logged-in panels by polling the Facebook
 * service's login state every frame. Configure hands the same data provider to all three child
 * panels. It must run before the first Update, because until then the stored provider is the
 * struct default and its service is null.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.application
{
    public class FacebookPanel : MonoBehaviour
    {
        public FacebookLoggedOutPanel loggedOutPanel;
        public FacebookLoggingInPanel loggingInPanel;
        public FacebookLoggedInPanel loggedInPanel;
      
        private FacebookUIDataProvider _facebookDataProvider;

        public void Configure(FacebookUIDataProvider facebookDataProvider)
        {
            _facebookDataProvider = facebookDataProvider;
            
            loggedOutPanel.Configure(facebookDataProvider);
            loggingInPanel.Configure(facebookDataProvider);
            loggedInPanel.Configure(facebookDataProvider);
        }

        private void Update()
        {
            IFacebookService facebookService = _facebookDataProvider.facebookService;
            
            // Each panel is active only for its own state, so a state outside these three leaves
            // every panel hidden.
            loggedOutPanel.gameObject.SetActive(facebookService.LoginState == LoginState.LoggedOut);
            loggingInPanel.gameObject.SetActive(facebookService.LoginState == LoginState.LoggingIn);
            loggedInPanel.gameObject.SetActive(facebookService.LoginState == LoginState.LoggedIn);
        }
    }
}
