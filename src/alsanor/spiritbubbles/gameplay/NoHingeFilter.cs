/*
 * Keeps bubbles without a hinge, and falls back to all input if none qualify.
 */
namespace alsanor.spiritbubbles.gameplay
{
  public class NoHingeFilter : BaseSpawnPowerUpFilter
  {
    protected override bool Filter(BubbleData bubbleData)
    {
      return (bubbleData.hinge == null);
    }
  }
}
