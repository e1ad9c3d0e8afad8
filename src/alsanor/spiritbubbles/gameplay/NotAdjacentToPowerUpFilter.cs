/*
 * Keeps bubbles none of whose direct neighbours holds a power-up. The bubble's own power-up is not
 * checked here; NoPowerUpFilter covers that earlier in the chain.
 */
namespace alsanor.spiritbubbles.gameplay
{
  public class NotAdjacentToPowerUpFilter : BaseSpawnPowerUpFilter
  {
    protected override bool Filter(BubbleData bubbleData)
    {
      bool result = false;
      foreach ( GridNodeData adjacentNodeData in bubbleData.GridNodeData.adjacentNodes )
      {
        if (adjacentNodeData.BubbleData != null && adjacentNodeData.BubbleData.powerUp != null )
        {
          result = true;
          break;
        }
      }

      return result == false;
    }
  }
}
