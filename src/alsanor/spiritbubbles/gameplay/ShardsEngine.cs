/*
 * Spawns shard views from a pool, binds each to its data, colors it and launches it with an
 * impulse. Removal unbinds the view and returns it to the pool.
 */
namespace alsanor.spiritbubbles.gameplay
{
	using UnityEngine;
	using alsanor.spiritbubbles.foundation;

	public class ShardsEngine : BaseEngine, IShardsEngine
	{
		public ShardsPool shardsPool;

		public void LaunchShardFrom(ShardData data, Vector2 position, Vector2 direction, float angle)
		{
			ShardBehaviour shard = shardsPool.Spawn(transform);
			AttachBehaviourToData(data, shard);
			shard.SetColor(data.color);
			shard.transform.SetParent(transform);
			shard.transform.position = position;
			shard.transform.rotation = Quaternion.Euler(0, 0, angle + 45f);
			shard.rigidbodyHere.AddForce(direction * 10f, ForceMode2D.Impulse);
			// The launch impulse is the direction scaled by 10, 45 degrees is added to the given
			// angle, and the spin torque is random between -0.5 and 0.5.
			shard.rigidbodyHere.AddTorque(Random.value - .5f, ForceMode2D.Impulse);
		}

		public void RemoveShard(ShardData shard)
		{
			ShardBehaviour behaviour = DetachDataBehaviour<ShardData, ShardBehaviour>(shard);
			shardsPool.Despawn(behaviour);
		}
	}
}
