/*
 * Holds the Y-sorted linked lists of still-culled ropes and grid nodes, which
 * InitializeCullingCommand fills and PhysicsCullingController drains.
 */
using UnityEngine;
using System.Collections.Generic;

namespace alsanor.spiritbubbles.gameplay
{
	public class PhysicsCullingModel
	{
		public float lastLevelTopY = float.MinValue;
		
		public LinkedList<RopeData> sortedCulledRopesList = new LinkedList<RopeData>();
		public LinkedList<GridNodeData> sortedCulledGridNodesList = new LinkedList<GridNodeData>();
		
		public void RemoveGridNode(GridNodeData data)
		{
			LinkedListNode<GridNodeData> node = data.physicsCullingInfo.cullingListNode;
			// A node's List becomes null once it has left its list, for example after RemoveFirst.
			// Removing an item twice, or after it was unculled, therefore does nothing.
			if (node != null && node.List != null)
			{
				sortedCulledGridNodesList.Remove(data.physicsCullingInfo.cullingListNode);
				data.physicsCullingInfo.cullingListNode = null;
			}
		}
		
		public void RemoveRope(RopeData rope)
		{
			LinkedListNode<RopeData> node = rope.physicsCullingInfo.cullingListNode;
			if (node != null && node.List != null)
			{
				sortedCulledRopesList.Remove(rope.physicsCullingInfo.cullingListNode);
				rope.physicsCullingInfo.cullingListNode = null;
			}
		}
	}
}
