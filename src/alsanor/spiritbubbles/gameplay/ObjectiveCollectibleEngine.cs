/*
 * Creates and destroys the scene objects for objective collectibles and reports their position and
 * rotation. Creating one instantiates the prefab and links both the collectible data and its grid
 * node data to components on that same object. It then places the object at the hex cell's world
 * position and records that y for physics culling. Destroying one detaches both links and then
 * destroys the object, so the queries work only before that.
 */
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
  public class ObjectiveCollectibleEngine : BaseEngine, IObjectiveCollectibleEngine
  {
    public ObjectiveCollectibleBehaviour collectiblePrefab;

    public HexGrid hexGrid;

    #region IObjectiveCollectibleEngine 
    
    public void CreateCollectible(
        ObjectiveCollectibleData collectible, 
        int gridX, 
        int gridY)
    {
      var collectibleGo = Instantiate(collectiblePrefab);
      var collectible_behaviour = collectibleGo.GetComponent<ObjectiveCollectibleBehaviour>();
      // The prefab must also carry a GridNodeBehaviour for the grid node link.
      var node_behaviour = collectibleGo.GetComponent<GridNodeBehaviour>();

      AttachBehaviourToData(collectible, collectible_behaviour);
      AttachBehaviourToData(collectible.GridNodeData, node_behaviour);

      // The object is parented first and then given a world position, so its placement on the cell
      // does not depend on the engine's transform.
      collectibleGo.transform.SetParent(transform);
      collectibleGo.transform.position = hexGrid.ToWorldPosition(new IntVector2(gridX, gridY));
      // Records the y of the placed object, after positioning, as the node's initial height.
      collectible.GridNodeData.physicsCullingInfo.initialYPos = collectibleGo.transform.position.y;
    }

    public void DestroyCollectible(ObjectiveCollectibleData collectible)
    {
      // The grid node link is removed first. The collectible detach returns the behaviour whose
      // GameObject is then destroyed.
      DetachDataBehaviour<GridNodeData, GridNodeBehaviour>(collectible.GridNodeData);
      var collectibleBehaviour = DetachDataBehaviour<ObjectiveCollectibleData, ObjectiveCollectibleBehaviour>(collectible);
      collectibleBehaviour.DestroyGameObject();
    }

    public Vector2 GetWorldPosition(ObjectiveCollectibleData data)
    {
      var behaviour = GetBehaviourFromData<ObjectiveCollectibleBehaviour>(data);
      return behaviour.transform.position;
    }

    public Quaternion GetRotation(ObjectiveCollectibleData data)
    {
      var behaviour = GetBehaviourFromData<ObjectiveCollectibleBehaviour>(data);
      return behaviour.transform.rotation;
    }
    
    #endregion IObjectiveCollectibleEngine
  }
}
