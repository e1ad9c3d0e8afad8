/*
 * Prepares physics culling for a level. Ropes and grid nodes are copied and sorted by ascending
 * initial Y, then stored in new linked lists on the culling model. Each item keeps its own list
 * node so it can be removed later. All grid nodes are then marked culled, and
 * PhysicsCullingController unculls them from the front of these lists as the culling line rises.
 */
using System.Collections.Generic;
using UnityEngine;

using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class InitializeCullingCommand : BaseCommand
	{
		[Inject]
		public LevelModel _levelModel { private get; set; }
		
		[Inject]
		public PhysicsCullingModel _physicsCullingModel { private get; set; }
		
		[Inject]
		public IGridNodeEngine _gridNodeEngine { private get; set; }
		
		public void Execute()
		{
			// Sorting a copy leaves the order of the level's own list untouched.
			List<RopeData> ropeList = new List<RopeData>(_levelModel.ropeList);
			ropeList.Sort(delegate(RopeData r1, RopeData r2) {
				return r1.physicsCullingInfo.initialYPos.CompareTo(r2.physicsCullingInfo.initialYPos);
			});
			
			_physicsCullingModel.sortedCulledRopesList = new LinkedList<RopeData>();
			
			foreach (RopeData rope in ropeList)
			{
				// Keeping the node lets PhysicsCullingModel remove this rope directly, without
				// searching the list.
				rope.physicsCullingInfo.cullingListNode = _physicsCullingModel.sortedCulledRopesList.AddLast(rope);
			}
			
			List<GridNodeData> gridNodeList = new List<GridNodeData>(_levelModel.gridNodeList);
			gridNodeList.Sort(delegate(GridNodeData g1, GridNodeData g2) {
				return g1.physicsCullingInfo.initialYPos.CompareTo(g2.physicsCullingInfo.initialYPos);
			});

			_physicsCullingModel.sortedCulledGridNodesList = new LinkedList<GridNodeData>();
			
			foreach (GridNodeData gridNode in gridNodeList)
			{
				gridNode.physicsCullingInfo.cullingListNode = _physicsCullingModel.sortedCulledGridNodesList.AddLast(gridNode);
			}
			
			// Only grid nodes are marked culled here, not ropes.
			CullPhysicsForAllGridNodes();
		}
		
		void CullPhysicsForAllGridNodes()
		{
			List<GridNodeData> gridNodeList = _levelModel.gridNodeList;
			foreach (GridNodeData gridNode in gridNodeList)
			{
				_gridNodeEngine.SetIsCulled(gridNode, true);
			}
		}
	}
}
