/*
 * Keeps bubbles that have some power-ups near them, but not more than a limit. The nearness is
 * searched recursively outward over adjacent grid nodes, up to a given number of steps.
 */
namespace alsanor.spiritbubbles.gameplay
{
  public class CloseToMaxAmountOfPowerUpsFilter : BaseSpawnPowerUpFilter
  {
    private readonly int _gridDistanceToCheck;
    private readonly int _maxAmount;

    public CloseToMaxAmountOfPowerUpsFilter(int maxAmount, int gridDistanceToCheck)
    {
      _maxAmount = maxAmount;
      _gridDistanceToCheck = gridDistanceToCheck;
    }

    protected override bool Filter(BubbleData bubbleData)
    {
      // Distance 2 gives rangeToCheck 1, so the search covers the direct neighbours and then their
      // neighbours. A result of 0 is rejected, so some power-up must be nearby.
      int amount = CountPowerUpNearby(bubbleData.GridNodeData, _gridDistanceToCheck - 1);
      return 0 < amount && amount <= _maxAmount;
    }

    private static int CountPowerUpNearby(GridNodeData nodeData, int rangeToCheck)
    {
      int result = 0;
      foreach ( GridNodeData adjacentNodeData in nodeData.adjacentNodes )
      {
        if (adjacentNodeData.BubbleData != null)
        {
          bool hasPowerUp = adjacentNodeData.BubbleData.powerUp != null;
          if (hasPowerUp)
          {
            result++;
            // Stops scanning this level at the first neighbour with a power-up. The total is
            // summed over search paths, so a node reached through several neighbours adds once per
            // path.
            break;
          }
        }

        if (rangeToCheck > 0)
        {
          result += CountPowerUpNearby(adjacentNodeData, rangeToCheck - 1);
        }
      }

      return result;
    }
  }
}
