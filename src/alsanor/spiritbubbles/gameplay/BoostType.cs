/*
 * Members are numbered 0 to 3 in declared order, so default(BoostType) is None.
 */
namespace alsanor.spiritbubbles.gameplay
{
    public enum BoostType
    {
        None,
        RemoveHinge,
        Fireball,
        BombRush
    }
}
