/*
 * The application's scene root; the host adds one to each bootstrap's object.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
    public class ApplicationRoot : SceneRoot
    {
    }
}
