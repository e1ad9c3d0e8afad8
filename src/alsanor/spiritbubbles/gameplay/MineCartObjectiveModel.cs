/*
 * Ordered waypoints, and the index of the waypoint currently marked Next.
 */
using System.Collections.Generic;

namespace alsanor.spiritbubbles.gameplay
{
	public class MineCartObjectiveModel
	{
		public int nextWaypointIndex;
		public List<MineCartWaypointData> waypoints = new List<MineCartWaypointData>();
	}
}
