/*
 * Mirrors the first four members of CompanionCharacterAnimation; default is Idle.
 */
namespace alsanor.spiritbubbles.gameplay
{
    public enum CannonCharacterAnimation
    {
        Idle,
        Cheer,
        Winning,
        Losing,
    }
}
