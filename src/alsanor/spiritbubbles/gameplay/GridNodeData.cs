/*
 * State for one grid node: what it carries, its flags, its neighbour, rope and balloon links, the
 * groups it is in, and its culling information.
 */
using System.Collections.Generic;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
	public class GridNodeData : BehaviourData<GridNodeBehaviour>
	{
		public BubbleData BubbleData { get; private set; }
		public IronBubbleData IronBubbleData { get; private set; }
		public ObjectiveCollectibleData ObjectiveCollectibleData { get; private set; }

		public bool isOnScreen;
		public bool isWeakConnecting;

		public bool isDropped;

		public List<GridNodeData> adjacentNodes = new List<GridNodeData>(6);
		public List<GridNodeData> ropeConnectedNodes = new List<GridNodeData>();
		public List<RopeData> attachedRopes = new List<RopeData>();
		public List<LiftingBalloonData> attachedBalloons = new List<LiftingBalloonData>();

		public List<GridGroupBlock> groupsThisIsIn = new List<GridGroupBlock>();

		public PhysicsCullingInfo<GridNodeData> physicsCullingInfo = new PhysicsCullingInfo<GridNodeData>();

		/// <summary>
		/// Each typed property is set only when data is that type, and is null otherwise.
		/// </summary>
		public GridNodeData(IGridNodeData data)
		{
			BubbleData = data as BubbleData;
			IronBubbleData = data as IronBubbleData;
			ObjectiveCollectibleData = data as ObjectiveCollectibleData;
		}

		/// <summary>
		/// True if the node has any adjacent node or any rope-connected node. Balloons and groups
		/// do not count.
		/// </summary>
		public bool IsConnectedToOtherNodes
		{
			get
			{
				return adjacentNodes.Count > 0 || ropeConnectedNodes.Count > 0;
			}
		}

		/// <summary>
		/// Only node1's adjacency list is searched, so the result depends on both lists being kept
		/// symmetric.
		/// </summary>
		public static bool AreNeighbors(GridNodeData node1, GridNodeData node2)
		{
			bool areNeighbors = false;

			foreach (GridNodeData gridNodeData in node1.adjacentNodes)
			{
				if (gridNodeData == node2)
				{
					areNeighbors = true;
					break;
				}
			}

			return areNeighbors;
		}
	}
}
