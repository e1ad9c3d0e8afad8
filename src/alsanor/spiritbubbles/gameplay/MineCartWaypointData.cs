/*
 * Per-waypoint state linked to its behaviour: editor index and progress state.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class MineCartWaypointData : BehaviourData<MineCartWaypointBehaviour>
	{
		public int editorIndex;
		public MineCartWaypointState state;
	}
}
