/*
 * Launches a shard from a position along a direction at an angle, and removes it by its ShardData.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using foundation;
    using UnityEngine;

    public interface IShardsEngine : IBaseEngine
    {
        void LaunchShardFrom(ShardData data, Vector2 position, Vector2 direction, float angle);
        void RemoveShard(ShardData shard);
    }
}
