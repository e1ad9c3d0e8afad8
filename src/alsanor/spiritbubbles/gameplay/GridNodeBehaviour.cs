/*
 * Physical grid nodes joined to their neighbours by DistanceJoint2D springs. GridNodeBehaviour
 * keeps one NeighborConnection per neighbour. It reuses disabled joints from a per-node pool
 * instead of adding and destroying components. It also switches a node into a kinematic, sleeping
 * state for culling. GridNodeEngine works on GridNodeData: it finds each node's behaviour,
 * connects nodes in both directions, and queries nearby nodes with a physics overlap on the GRID
 * layer.
 */
using UnityEngine;
using System.Collections.Generic;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	[SelectionBase]
	public class GridNodeBehaviour : DataBehaviour<GridNodeData>
	{
		private const float GRID_UNIT_SIZE = 1f;
		private const float DOUBLE_JOINT_CENTER_OFFSET = 0.25f;

		public Rigidbody2D rigidbody2DHere;

		private IAdjacentNodeScanner _adjacentNodeScanner;

		/// <summary>
		/// Holds disabled joints for reuse. They stay as components on this GameObject and are
		/// taken from the end of the list.
		/// </summary>
		private List<DistanceJoint2D> _jointsPool = new List<DistanceJoint2D>(20);

		private readonly List<NeighborConnection> _neighborConnections = new List<NeighborConnection>();
		/// <summary>
		/// This is the length from an anchor offset 0.25 sideways to the neighbour's centre one
		/// unit away: sqrt(1² + 0.25²) ≈ 1.031.
		/// </summary>
		private readonly float DOUBLE_JOINT_DISTANCE = (Vector2.left * GRID_UNIT_SIZE - Vector2.up * DOUBLE_JOINT_CENTER_OFFSET).magnitude;

		private void Awake()
		{
			_adjacentNodeScanner = GetComponent<IAdjacentNodeScanner>();
		}

		public float GetAdjacentNodeScanRadius()
		{
			return _adjacentNodeScanner.GetAdjacentNodeScanRadius();
		}

		/// <summary>
		/// Only this node's side is set up. GridNodeEngine.ConnectNodes calls it on both nodes so
		/// that each side owns its own joints.
		/// </summary>
		public void DistanceJointTo(GridNodeBehaviour otherNode)
		{
			// Connecting the same neighbour twice throws, so connecting a pair again also throws.
			foreach (NeighborConnection existingConnection in _neighborConnections)
			{
				if (existingConnection.neighbor == otherNode)
				{
					throw new UnityException("Neighbors can be connected only once");
				}
			}

			var connectionDirection = otherNode.transform.position - transform.position;

			var neighborConnection = new NeighborConnection
			{
				neighbor = otherNode
			};

			// A weak connection uses one centred joint at rest length 1. Otherwise two joints sit
			// on either side of the centre line, which also resists rotation.
			if (data.isWeakConnecting)
			{
				neighborConnection.joints = new DistanceJoint2D[1];
				neighborConnection.joints[0] = SpawnDistanceJoint();

				SetupDistanceJoint(neighborConnection.joints[0], this, otherNode, Vector3.zero, GRID_UNIT_SIZE);
			}
			else
			{
				// The rotated vector keeps the length of the unnormalized direction, so the 0.25
				// offset is exact only when the nodes are one unit apart.
				var connectionDirectionLeftRotated = new Vector2(-connectionDirection.y, connectionDirection.x);
				Vector2 centerOffset = DOUBLE_JOINT_CENTER_OFFSET * connectionDirectionLeftRotated;

				neighborConnection.joints = new DistanceJoint2D[2];
				neighborConnection.joints[0] = SpawnDistanceJoint();
				neighborConnection.joints[1] = SpawnDistanceJoint();

				SetupDistanceJoint(neighborConnection.joints[0], this, otherNode, centerOffset, DOUBLE_JOINT_DISTANCE);
				SetupDistanceJoint(neighborConnection.joints[1], this, otherNode, -centerOffset, DOUBLE_JOINT_DISTANCE);
			}

			// The node moves to the GRID layer, which is the mask that FindGridNodesInArea
			// queries.
			gameObject.layer = LayerMask.NameToLayer(Layers.GRID);

			_neighborConnections.Add(neighborConnection);
		}

		/// <summary>
		/// Returns this side's joints to the pool. If there is no connection to otherBubble, it
		/// does nothing.
		/// </summary>
		public void RemoveJointsWith(GridNodeBehaviour otherBubble)
		{
			int connectionIndex = -1;
			for (int i = 0; i < _neighborConnections.Count; i++)
			{
				NeighborConnection neighbor = _neighborConnections[i];

				if (neighbor.neighbor == otherBubble)
				{
					foreach (DistanceJoint2D joint in neighbor.joints)
					{
						DespawnDistanceJoint(joint);
					}

					connectionIndex = i;
					break;
				}
			}

			if (connectionIndex >= 0)
			{
				_neighborConnections.RemoveAt(connectionIndex);
			}
		}

		/// <summary>
		/// Each pass removes the last connection from both nodes, so the list shrinks by one each
		/// time and the loop ends.
		/// </summary>
		public void RemoveDistanceJoints()
		{
			while (_neighborConnections.Count > 0)
			{
				NeighborConnection connection = _neighborConnections[_neighborConnections.Count - 1];
				connection.neighbor.RemoveJointsWith(this);
				RemoveJointsWith(connection.neighbor);
			}
		}

		private static void SetupDistanceJoint(DistanceJoint2D joint, 
		                                       GridNodeBehaviour nodeFrom,
		                                       GridNodeBehaviour nodeTo, 
		                                       Vector3 centerOffset, 
		                                       float distance)
		{
			joint.enabled = true;
			joint.enableCollision = false;
			joint.connectedBody = nodeTo.rigidbody2DHere;
			// The anchor is this node's centre plus the offset, in local space. The connected
			// anchor is the neighbour's centre.
			joint.anchor = nodeFrom.transform.InverseTransformPoint(nodeFrom.transform.position + centerOffset);
			joint.connectedAnchor = Vector2.zero;
			joint.distance = distance;
			joint.maxDistanceOnly = false;
		}

		/// <summary>
		/// Culling disables every joint, makes the body kinematic and puts it to sleep. Unculling
		/// undoes each step.
		/// </summary>
		public void SetIsCulled(bool isCulled)
		{
			foreach (var neighborConnection in _neighborConnections)
			{
				foreach (var joint in neighborConnection.joints)
				{
					joint.enabled = !isCulled;
				}
			}
			rigidbody2DHere.isKinematic = isCulled;
			if (isCulled)
			{
				rigidbody2DHere.Sleep();
			}
			else
			{
				rigidbody2DHere.WakeUp();
			}
		}

		private DistanceJoint2D SpawnDistanceJoint()
		{
			DistanceJoint2D joint = null;

			if (_jointsPool.Count > 0)
			{
				joint = _jointsPool[_jointsPool.Count - 1];
				_jointsPool.RemoveAt(_jointsPool.Count - 1);
			}
			else
			{
				joint = gameObject.AddComponent<DistanceJoint2D>();
			}
			return joint;
		}

		/// <summary>
		/// The joint is disabled, not destroyed, so SpawnDistanceJoint can hand it out again.
		/// </summary>
		private void DespawnDistanceJoint(DistanceJoint2D joint)
		{
			joint.enabled = false;
			_jointsPool.Add(joint);
		}
	}
	public class NeighborConnection
	{
		public GridNodeBehaviour neighbor;
		public DistanceJoint2D[] joints;
	}

	public class GridNodeEngine : BaseEngine, IGridNodeEngine
	{
		public struct ConnectNodesVO
		{
			public GridNodeData node1;
			public GridNodeData node2;

			public ConnectNodesVO(GridNodeData node1, GridNodeData node2)
			{
				this.node1 = node1;
				this.node2 = node2;
			}
		}

		public void ConnectNodes(List<ConnectNodesVO> connections)
		{
			foreach (var connection in connections)
			{
				ConnectNodes(connection.node1, connection.node2);
			}
		}

		/// <summary>
		/// Throws if either node has no behaviour attached, before any joint is created.
		/// </summary>
		public void ConnectNodes(GridNodeData node1, GridNodeData node2)
		{
			GridNodeBehaviour behaviour1 = GetBehaviourFromData<GridNodeBehaviour>(node1);
			GridNodeBehaviour behaviour2 = GetBehaviourFromData<GridNodeBehaviour>(node2);

			if (behaviour1 == null || behaviour2 == null)
			{
				throw new UnityException("Can't connect nodes that have no behaviour attached");
			}

			behaviour1.DistanceJointTo(behaviour2);
			behaviour2.DistanceJointTo(behaviour1);
		}

		/// <summary>
		/// This removes only the physics joints. Data-side links are handled by the caller, for
		/// example UpdateGridNodesCommand.
		/// </summary>
		public void DisconnectNode(GridNodeData gridNodeData)
		{
			GridNodeBehaviour gridNodeBehaviour = GetBehaviourFromData<GridNodeBehaviour>(gridNodeData);
			gridNodeBehaviour.RemoveDistanceJoints();
		}

		/// <summary>
		/// When the node carries a bubble, that bubble's appearance is culled or unculled with it.
		/// </summary>
		public void SetIsCulled(GridNodeData gridNodeData, bool isCulled)
		{
			var gridNodeBehaviour = GetBehaviourFromData<GridNodeBehaviour>(gridNodeData);
			gridNodeBehaviour.SetIsCulled(isCulled);

			var bubbleData = gridNodeData.BubbleData;
			if (bubbleData != null)
			{
				var bubbleBehaviour = GetBehaviourFromData<BubbleBehaviour>(bubbleData);
				bubbleBehaviour.SetAppearanceIsCulled(isCulled);
			}
		}

		/// <summary>
		/// The mask admits only the GRID layer, and nodes are kept only if their tag is connectable
		/// to the grid.
		/// </summary>
		public List<GridNodeData> FindGridNodesInArea(alsanor.spiritbubbles.gameplay.CircularAreaVO area)
		{
			var foundNodes = new List<GridNodeData>();
			Collider2D[] hits = Physics2D.OverlapCircleAll(area.center, area.radius, 1 << LayerMask.NameToLayer(Layers.GRID));
			foreach (var hit in hits)
			{
				if (TagsHelper.IsConnectableToGrid(hit.gameObject.tag))
				{
					GridNodeBehaviour node = hit.GetComponent<GridNodeBehaviour>();
					foundNodes.Add(node.data);
				}
			}
			return foundNodes;
		}

		/// <summary>
		/// The scan is centred on the node, so the node finds itself. It is removed from the
		/// result.
		/// </summary>
		public List<GridNodeData> GetSurroundingNodes(GridNodeData gridNodeData, float scanRadiusCoefficient)
		{
			var behaviour = GetBehaviourFromData<GridNodeBehaviour>(gridNodeData);
				
			CircularAreaVO area;
			area.center = behaviour.transform.position;
			// The radius is the node's scanner radius times the coefficient. For example, a radius
			// of 1.2 with a coefficient of 1.5 scans 1.8.
			area.radius = behaviour.GetAdjacentNodeScanRadius() * scanRadiusCoefficient;
			
			List<GridNodeData> surroundingNode = FindGridNodesInArea(area);
			surroundingNode.Remove(gridNodeData);
			return surroundingNode;
		}

		public List<GridNodeData> GetSurroundingNodes(GridNodeData gridNodeData)
		{
			return GetSurroundingNodes(gridNodeData, 1f);
		}

		public Vector3 GetGridNodePosition(GridNodeData gridNodeData)
		{
			GridNodeBehaviour gridNodeBehaviour = GetBehaviourFromData<GridNodeBehaviour>(gridNodeData);
			return gridNodeBehaviour.transform.position;
		}
	}
}
