/*
 * Three element kinds numbered 0 to 2; default is AimingArrow.
 */
namespace alsanor.spiritbubbles.gameplay.config
{
    public enum GameplayStoryElementType
    {
        AimingArrow,
        ExclamationMarks,
        ScrollBlock
    }
}
