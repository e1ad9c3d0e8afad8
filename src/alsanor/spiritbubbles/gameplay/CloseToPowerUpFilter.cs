/*
 * Keeps bubbles that have a power-up within a given number of grid steps, searching outward
 * recursively over adjacent nodes.
 */
namespace alsanor.spiritbubbles.gameplay
{
  public class CloseToPowerUpFilter : BaseSpawnPowerUpFilter
  {
    private readonly int _gridDistanceToCheck;

    public CloseToPowerUpFilter(int gridDistanceToCheck)
    {
      _gridDistanceToCheck = gridDistanceToCheck;
    }

    protected override bool Filter(BubbleData bubbleData)
    {
      // Distance 2 gives rangeToCheck 1: first the direct neighbours, then one more step from each
      // of them.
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
          if (hasPowerUp)
          {
            result = true;
            break;
          }
        }

        // The !result test keeps a hit found deeper through an earlier neighbour from being
        // overwritten by a later recursive call that returns false.
        if (!result && rangeToCheck > 0)
        {
          result = HasPowerUpNearby(adjacentNodeData, rangeToCheck - 1);
        }
      }

      return result;
    }
  }
}
