/*
 * Five kinds numbered 0 to 4; default is None, and the other four share names with the four
 * sub-engines in IPowerUpsEngine.
 */
namespace alsanor.spiritbubbles.gameplay.config
{
    public enum PowerUpType
    {
        None,
        Firecracker,
        Bomb,
        JumpingBomb,
        FireBomb
    }
}
