/*
 * Balloon data that records the grid node it is tied to.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class LiftingBalloonData : BehaviourData<LiftingBalloonBehaviour>
	{
		public GridNodeData connectedGridNode;
	}
}
