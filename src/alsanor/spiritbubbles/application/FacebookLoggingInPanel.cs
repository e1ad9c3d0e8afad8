/*
 * Empty panel shown while a Facebook login is in progress.
 */
namespace alsanor.spiritbubbles.application
{
    public class FacebookLoggingInPanel : BaseFacebookStatePanel
    {
    }
}
