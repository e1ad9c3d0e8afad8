/*
 * Shard state holding the bubble color that its view is drawn with.
 */
namespace alsanor.spiritbubbles.gameplay
{
	using alsanor.spiritbubbles.foundation;

	public class ShardData : BehaviourData<ShardBehaviour>, ICompanionCollectible
	{
		public BubbleColor color;
	}
}
