/*
 * Fire-objective state: queued rooms, each with a delimiter and its flammables, plus the bubble on
 * fire and the lit fire blocking scroll.
 */
using System.Collections.Generic;

namespace alsanor.spiritbubbles.gameplay
{
	public class FireObjectiveRoom
	{
		public FireObjectiveDelimiterData delimiter;
		
		public List<FireObjectiveFlammableData> flammables = new List<FireObjectiveFlammableData>();
	}
	
	public class FireObjectiveModel
	{
		public BubbleData bubbleOnFire;
		
		public FireObjectiveFlammableData scrollBlockingLitFire;
		
		public Queue<FireObjectiveRoom> roomsQueue = new Queue<FireObjectiveRoom>();
	}
}
