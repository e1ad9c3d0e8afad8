/*
 * The collectible owns its GridNodeData, created with the collectible as owner, so that it can
 * occupy a grid node.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
  public class ObjectiveCollectibleData : BehaviourData<ObjectiveCollectibleBehaviour>, IGridNodeData
  {
    public GridNodeData GridNodeData { get; private set; }

    public ObjectiveCollectibleData()
    {
      GridNodeData = new GridNodeData(this);
    }
  }
}
