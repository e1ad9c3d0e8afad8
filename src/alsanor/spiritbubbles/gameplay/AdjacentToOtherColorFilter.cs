/*
 * Keeps only bubbles without a hinge that touch at least one neighbouring bubble of a different
 * color. If no bubble qualifies, the base class returns its whole input.
 */
namespace alsanor.spiritbubbles.gameplay
{
  public class AdjacentToOtherColorFilter : BaseSpawnPowerUpFilter
  {
    protected override bool Filter(BubbleData bubbleData)
    {
      bool result = false;
      if (bubbleData.hinge == null)
      {
        foreach ( GridNodeData adjacentNode in bubbleData.GridNodeData.adjacentNodes )
        {
          if (adjacentNode.BubbleData != null && adjacentNode.BubbleData.color != bubbleData.color)
          {
            result = true;
            break;
          }
        }
      }

      return result;
    }
  }
}
