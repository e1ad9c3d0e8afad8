/*
 * Creates one lifting balloon per config entry, attached to the grid node that its referenceId
 * names in the shared reference map.
 */
using UnityEngine;
using strange.extensions.injector.api;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	using gameplay.config;

	public class BuildLiftingBalloonsCommand : BaseCommand
	{
		[Inject]
		public ILiftingBalloonEngine _liftingBalloonEngine {private get; set;}

		public void Execute(LevelConfig levelConfig, LevelElementsReferenceMapping referenceMap)
		{
			for (var i = 0; i < levelConfig.liftingBalloons.Count; i++)
			{
				var liftingBalloonConfig = levelConfig.liftingBalloons[i];
				var referenceId = liftingBalloonConfig.referenceId;
				// The Dictionary indexer throws if this id was never registered, so the builders
				// that register grid nodes must run first.
				var bubbleGridNodeData = referenceMap.createdGridNodes[referenceId];

				BuildLiftingBalloonForBubble(bubbleGridNodeData, liftingBalloonConfig);
			}
		}

		private void BuildLiftingBalloonForBubble(GridNodeData gridNodeData, LiftingBalloonConfig liftingBalloonConfig)
		{
			// The node's attachedBalloons gets the new data before the engine creates the balloon
			// from the config's transform and force.
			var balloonData = new LiftingBalloonData { connectedGridNode = gridNodeData };
			gridNodeData.attachedBalloons.Add(balloonData);

			_liftingBalloonEngine.CreateBalloon(new LiftingBalloonEngine.CreateBalloonVO
			{
				balloonData = balloonData,
				transform = liftingBalloonConfig.transform,
				force = liftingBalloonConfig.force
			});
		}
	}
}
