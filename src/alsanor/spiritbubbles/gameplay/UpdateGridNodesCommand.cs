/*
 * Shared steps for commands that update grid nodes. They cut a node's links on the data side, run
 * its group callbacks, and remove its physics joints; DisconnectAndRemoveNode also removes it from
 * the level and culling models.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public abstract class UpdateGridNodesCommand : BaseNoAllocCommand
	{
		[Inject]
		public CommandFactory _commandFactory { get; set; }

		[Inject]
		public IGridNodeEngine _gridNodeEngine { protected get; set; }

		[Inject]
		public LevelModel _levelModel { protected get; set; }

		[Inject]
		public PhysicsCullingModel _physicsCullingModel { protected get; set; }

		protected void DisconnectGridNode(GridNodeData gridNodeData)
		{
			// Each neighbour drops its back-link first, so the adjacency stays symmetric once this
			// list is cleared.
			foreach (GridNodeData adjacentNode in gridNodeData.adjacentNodes)
			{
				adjacentNode.adjacentNodes.Remove(gridNodeData);
			}

			gridNodeData.adjacentNodes.Clear();

			// The loop ends only once DestroyRopeCommand has removed each rope from attachedRopes.
			while (gridNodeData.attachedRopes.Count > 0)
			{
				RopeData ropeData = gridNodeData.attachedRopes[0];
				_commandFactory.Get<DestroyRopeCommand>().Execute(ropeData);
			}

			foreach (GridGroupBlock gridGroupBlock in gridNodeData.groupsThisIsIn)
			{
				gridGroupBlock.GridNodeWasDisconnected(gridNodeData);
			}
			
			// The physics joints are removed last, after all the data-side links are cut.
			_gridNodeEngine.DisconnectNode(gridNodeData);
		}

		protected void DisconnectAndRemoveNode(GridNodeData gridNodeData)
		{
			DisconnectGridNode(gridNodeData);
			_levelModel.gridNodeList.Remove(gridNodeData);
			_physicsCullingModel.RemoveGridNode(gridNodeData);
		}
	}
}
