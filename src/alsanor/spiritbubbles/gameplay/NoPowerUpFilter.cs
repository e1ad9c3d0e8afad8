/*
 * Keeps bubbles without a power-up. Unlike the other filters, an empty outcome stays empty.
 */
namespace alsanor.spiritbubbles.gameplay
{
  public class NoPowerUpFilter : BaseSpawnPowerUpFilter
  {
    public NoPowerUpFilter()
    {
      IsPreventingEmptyResult = false;
    }

    protected override bool Filter(BubbleData bubbleData)
    {
      return (bubbleData.powerUp == null);
    }
  }
}
