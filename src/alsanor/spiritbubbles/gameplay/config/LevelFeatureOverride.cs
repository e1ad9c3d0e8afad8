/*
 * Implicit values 0 to 2; default(LevelFeatureOverride) is None.
 */
namespace alsanor.spiritbubbles.gameplay.config
{
    public enum LevelFeatureOverride
    {
        None,
        SkipObjectiveDialog,
        DisableSwapBubbles
    }
}
