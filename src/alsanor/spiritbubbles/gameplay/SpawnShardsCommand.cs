/*
 * Launches a random number of shards of one bubble colour outward from a point. They are spread
 * evenly around a circle with random jitter, and each is counted as active in the shard model. The
 * count range comes from the current chain reward.
 */
using DG.Tweening;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class SpawnShardsCommand : BaseNoAllocCommand
    {
        [Inject]
        public ShardsModel _shardsModel { private get; set; }

        [Inject]
        public IShardsEngine _shardsEngine { private get; set; }

        [Inject]
        public ScoreModel _scoreModel { private get; set; }

        public void Execute(Vector2 position, BubbleColor bubbleColor)
        {
            ChainRewards chainRewards = _scoreModel.CurrentChainRewards;
            // The integer Random.Range excludes its maximum, hence the +1. For example, min 2 and
            // max 4 yield 2, 3 or 4.
            int shardsAmount = Random.Range(chainRewards.shardsMin, chainRewards.shardsMax + 1);

            for (int i = 0; i < shardsAmount; i++)
            {
                var shardData = new ShardData();
                shardData.color = bubbleColor;

                // Shards are spaced 360/count degrees apart, each shifted by a whole-degree jitter
                // from -20 to 19. For example, four shards aim near 0, 90, 180 and 270 degrees.
                float angle = (i / (float)shardsAmount * 360) + Random.Range(-20, 20);
                Vector2 direction = Vector2FromAngle(angle).normalized;

                // Each shard starts 0.3 units out along its direction, not at the exact centre.
                _shardsEngine.LaunchShardFrom(shardData, position + direction * 0.3f, direction, angle);

                _shardsModel.activeShardsCount++;
            }
        }

        // don't change, makes the angles go counter-clockwise
        private Vector2 Vector2FromAngle(float angle)
        {
            angle = angle * Mathf.Deg2Rad;
            return new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)); 
        }
    }
}
