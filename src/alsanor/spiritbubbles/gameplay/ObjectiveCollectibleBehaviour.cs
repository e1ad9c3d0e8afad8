/*
 * Uses the collider's circle radius as the distance for scanning adjacent grid nodes.
 */
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
  public class ObjectiveCollectibleBehaviour : DataBehaviour<ObjectiveCollectibleData>, IAdjacentNodeScanner
  {
    public CircleCollider2D circleCollider;

    public float GetAdjacentNodeScanRadius()
    {
      return circleCollider.radius;
    }
  }
}
