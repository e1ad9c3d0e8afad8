/*
 * Manages grid node links: connects nodes in a batch of ConnectNodesVO or as a pair, disconnects a
 * node, sets its culled flag and reads its 3D position. It also finds nodes inside a
 * CircularAreaVO, or around one node with an optional radius coefficient.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using System.Collections.Generic;
    using foundation;
    using UnityEngine;

    public interface IGridNodeEngine :
        IBaseEngine
    {
        void ConnectNodes(List<GridNodeEngine.ConnectNodesVO> connections);
        void ConnectNodes(GridNodeData node1, GridNodeData node2);
        void DisconnectNode(GridNodeData gridNodeData);
        void SetIsCulled(GridNodeData gridNodeData, bool isCulled);

        List<GridNodeData> FindGridNodesInArea(CircularAreaVO area);

        List<GridNodeData> GetSurroundingNodes(GridNodeData gridNodeData, float scanRadiusCoefficient);
        List<GridNodeData> GetSurroundingNodes(GridNodeData gridNodeData);

        Vector3 GetGridNodePosition(GridNodeData gridNodeData);
    }
}
