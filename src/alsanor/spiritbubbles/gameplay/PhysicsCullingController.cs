/*
 * Each LateUpdate it checks whether the level's culling top Y has risen past the highest value
 * seen so far. If it has, it unculls ropes and grid nodes from the front of the Y-sorted lists in
 * the culling model. It stops at the first item above the line. The lists are sorted ascending and
 * only popped from the front, so each frame touches only newly revealed items. A lower line value
 * is ignored.
 */
using System.Collections.Generic;
using UnityEngine;

using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class PhysicsCullingController : BaseController
	{
		/// <summary>
		/// Starting at MinValue means the first real culling value always triggers processing.
		/// </summary>
		float lastCullingTopY = float.MinValue;
		
		[Inject]
		public IGridNodeEngine _gridNodeEngine { private get; set; }
		
		[Inject]
		public IRopesEngine _ropesEngine { private get; set; }
		
		[Inject]
		public IUpdateEngine _updateEngine { private get; set; }
		
		[Inject]
		public LevelScrollModel _levelScrollModel { private get; set; }
		
		[Inject]
		public PhysicsCullingModel _physicsCullingModel { private get; set; }
		
		protected override void OnPostConstruct()
		{
			// The listener added here is removed in OnDeconstruct, so a torn-down controller stops
			// reacting to frames.
			_updateEngine.LateUpdateSignal.AddListener(HandleLateUpdate);
		}
		
		protected override void OnDeconstruct()
		{
			_updateEngine.LateUpdateSignal.RemoveListener(HandleLateUpdate);
		}
		
		void HandleLateUpdate(float dt)
		{
			float currentCullingTopY = _levelScrollModel.currentCullingTopY;
			if (currentCullingTopY > lastCullingTopY) 
			{
				lastCullingTopY = currentCullingTopY;
				ProcessRopes();
				ProcessGridNodes();
			}
		}
		
		void ProcessRopes()
		{
			while (_physicsCullingModel.sortedCulledRopesList.Count > 0)
			{
				LinkedListNode<RopeData> topmostRopeNode = _physicsCullingModel.sortedCulledRopesList.First;
				// With the line at 12, items at Y 5 and 11 are unculled and removed, and the loop
				// stops at an item at Y 13.
				if (topmostRopeNode.Value.physicsCullingInfo.initialYPos <= lastCullingTopY)
				{
					_ropesEngine.UncullRope(topmostRopeNode.Value);
					_physicsCullingModel.sortedCulledRopesList.RemoveFirst();
				}
				else
				{
					break;
				}
			}
		}
		
		void ProcessGridNodes()
		{
			while (_physicsCullingModel.sortedCulledGridNodesList.Count > 0)
			{
				LinkedListNode<GridNodeData> topmostNode = _physicsCullingModel.sortedCulledGridNodesList.First;
				if (topmostNode.Value.physicsCullingInfo.initialYPos <= lastCullingTopY)
				{
					UncullGridNode(topmostNode.Value); 
					_physicsCullingModel.sortedCulledGridNodesList.RemoveFirst();
				}
				else
				{
					break;
				}
			}
		}
		
		void UncullGridNode(GridNodeData gridNode)
		{
			_gridNodeEngine.SetIsCulled(gridNode, false);
			// Ropes attached to a revealed node are unculled too, even if their own Y is still
			// above the line.
			foreach (RopeData rope in gridNode.attachedRopes)
			{
				_ropesEngine.UncullRope(rope);
			}
		}
	}
}
