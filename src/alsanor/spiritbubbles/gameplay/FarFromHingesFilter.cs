/*
 * Keeps bubbles with no hinge-carrying neighbour. A bubble that has a hinge itself also passes,
 * because its neighbours are then never checked.
 */
namespace alsanor.spiritbubbles.gameplay
{
  public class FarFromHingesFilter : BaseSpawnPowerUpFilter
  {
    protected override bool Filter(BubbleData bubbleData)
    {
      bool result = false;
      if (bubbleData.hinge == null)
      {
        foreach ( GridNodeData adjacentNode in bubbleData.GridNodeData.adjacentNodes )
        {
          if (adjacentNode.BubbleData != null && adjacentNode.BubbleData.hinge != null)
          {
            result = true;
            break;
          }
        }
      }

      return result == false;
    }
  }
}
