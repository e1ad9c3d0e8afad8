/*
 * Declares login and logout, the current user id and login state, and a signal for the completion
 * of each.
 */
using Alsanor.Signals;

namespace alsanor.spiritbubbles.application {
    public interface IFacebookService {
        string UserId { get; }
        LoginState LoginState { get; }
        Signal LoginCompleteSignal { get; }
        Signal LogoutCompleteSignal { get; }

        void Login();
        void Logout();
    }
}
