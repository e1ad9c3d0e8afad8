/*
 * Creates a rope between the two grid nodes named in each rope config and records the link on both
 * nodes and in the level model.
 */
using System.Collections.Generic;

namespace alsanor.spiritbubbles.gameplay
{
	using gameplay.config;
	using foundation;

	public class BuildRopesCommand : BaseCommand
	{
		[Inject]
		public IRopesEngine _ropesEngine { private get; set; }

		[Inject]
		public LevelModel _levelModel { private get; set; }

		public void Execute(LevelConfig levelConfig, LevelElementsReferenceMapping referenceMap)
		{
			for (var i = 0; i < levelConfig.ropes.Count; i++)
			{
				var ropeConfig = levelConfig.ropes[i];
				// Only the first two bubbleRefs are used, and both ids must already be in
				// createdGridNodes. Each node lists the other node and the shared RopeData, so the
				// link can be followed from either end.
				var gridNode1 = referenceMap.createdGridNodes[ropeConfig.bubbleRefs[0]];
				var gridNode2 = referenceMap.createdGridNodes[ropeConfig.bubbleRefs[1]];

				gridNode1.ropeConnectedNodes.Add(gridNode2);
				gridNode2.ropeConnectedNodes.Add(gridNode1);

				var ropeData = new RopeData();
				ropeData.connectedGridNodes = new List<GridNodeData>();
				ropeData.connectedGridNodes.Add(gridNode1);
				ropeData.connectedGridNodes.Add(gridNode2);

				gridNode1.attachedRopes.Add(ropeData);
				gridNode2.attachedRopes.Add(ropeData);

				_ropesEngine.CreateRope(ropeConfig, ropeData);

				_levelModel.ropeList.Add(ropeData);
			}
		}
	}
}
