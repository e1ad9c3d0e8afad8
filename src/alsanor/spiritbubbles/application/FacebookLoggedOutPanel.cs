/*
 * Logged-out state panel whose button starts a Facebook login, but only while the service reports
 * LoggedOut. Other states are rejected with a warning.
 */
using UnityEngine.UI;

namespace alsanor.spiritbubbles.application
{
    public class FacebookLoggedOutPanel : BaseFacebookStatePanel
    {
        public Button button;

        protected override void OnConfigure()
        {
            // button must be assigned before Configure runs, since it is used directly here.
            button.AddClickListener(HandleButtonClick);
        }

        private void HandleButtonClick()
        {
            if (FacebookUIDataProvider.facebookService.LoginState == LoginState.LoggedOut)
            {
                FacebookUIDataProvider.facebookService.Login();
            }
            else
            {
                SBDebug.LogWarning("Rejecting facebook login attempt because of wrong login state", "state = " + FacebookUIDataProvider.facebookService.LoginState);      
            }       
        }
    }
}
