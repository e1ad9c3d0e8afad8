/*
 * Keeps bubbles that have a power-up within a given number of grid steps, where that power-up's
 * bubble differs in color from the node the search stepped from.
 */
namespace alsanor.spiritbubbles.gameplay
{
  public class CloseToPowerUpOnOtherColorFilter : BaseSpawnPowerUpFilter
  {
    private readonly int _gridDistanceToCheck;

    public CloseToPowerUpOnOtherColorFilter(int gridDistanceToCheck)
    {
      _gridDistanceToCheck = gridDistanceToCheck;
    }

    protected override bool Filter(BubbleData bubbleData)
    {
      return HasPowerUpNearby(bubbleData.GridNodeData, _gridDistanceToCheck - 1);
    }

    private static bool HasPowerUpNearby(GridNodeData nodeData, int rangeToCheck)
    {
      bool result = false;
      foreach ( GridNodeData adjacentNodeData in nodeData.adjacentNodes )
      {
        if (adjacentNodeData.BubbleData != null)
        {
          bool hasPowerUp = adjacentNodeData.BubbleData.powerUp != null;
          // The color is compared with the node currently being expanded, not the starting bubble.
          // At deeper levels this is the intermediate neighbour, and when that node is empty, any
          // power-up counts as another color.
          bool isOtherColor = nodeData.BubbleData == null || adjacentNodeData.BubbleData.color != nodeData.BubbleData.color;
          if (hasPowerUp && isOtherColor)
          {
            result = true;
            break;
          }
        }

        // The !result test keeps a deeper hit from being replaced by a later recursive call that
        // returns false.
        if (!result && rangeToCheck > 0)
        {
          result = HasPowerUpNearby(adjacentNodeData, rangeToCheck - 1);
        }
      }

      return result;
    }
  }
}
