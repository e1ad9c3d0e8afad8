/*
 * Logged-in state panel whose optional button logs the user out. The click calls Logout only while
 * the service reports LoggedIn, and any other state is rejected with a warning.
 */
using UnityEngine.UI;

namespace alsanor.spiritbubbles.application
{
    public class FacebookLoggedInPanel : BaseFacebookStatePanel
    {
        public Button button;

        protected override void OnConfigure()
        {
            // The button may be left unassigned, in which case no click handler is wired.
            if (button != null)
            {
                button.AddClickListener(HandleButtonClick);
            }
        }

        private void HandleButtonClick()
        {
            if (FacebookUIDataProvider.facebookService.LoginState == LoginState.LoggedIn)
            {
                FacebookUIDataProvider.facebookService.Logout();
            }
            else
            {
                SBDebug.LogWarning("Rejecting facebook logout attempt because of wrong login state", "state = " + FacebookUIDataProvider.facebookService.LoginState);      
            }       
        }
    }
}
