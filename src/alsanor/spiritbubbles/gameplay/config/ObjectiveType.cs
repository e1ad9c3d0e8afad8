/*
 * Transfer aliases GoldenHinges at 0, which is also the default value.
 */
namespace alsanor.spiritbubbles.gameplay.config
{
    public enum ObjectiveType
    {
        GoldenHinges,
        Balloon,
        Collectibles,
        Fire,
        MineCart,
        PigeonHouse,
        Transfer = GoldenHinges,
    }
}
