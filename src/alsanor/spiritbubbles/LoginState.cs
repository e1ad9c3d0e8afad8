/*
 * Login progress, with a failure state, as ISocialIdentityService reports it.
 */
namespace alsanor.spiritbubbles
{
    public enum LoginState
    {
        LoggedOut,
        LoggingIn,
        LoggedIn,
        LoginFailed
    }
}
