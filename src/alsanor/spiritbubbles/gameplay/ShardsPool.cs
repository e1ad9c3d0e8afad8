/*
 * Pool of shard views that the shards engine spawns from and despawns into.
 */
namespace alsanor.spiritbubbles.gameplay
{
	using alsanor.spiritbubbles.foundation;

	public class ShardsPool : BehaviourPool<ShardBehaviour>
	{
	}
}
