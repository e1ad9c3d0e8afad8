/*
 * Adds companion charge when a bubble or shard is collected and turns full gauges into pending
 * power-ups. Charge builds only while the companion is enabled and not paused for fireworks. Each
 * item's value is scaled by the model's fill-up speed. Every whole multiple of the spawn threshold
 * moves into the unspawned count, and the leftover fraction goes to the UI gauge.
 * TrySpawningCompanionPowerUpsCommand later reads that count to do the spawning.
 */
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class CollectForCompanionCommand : BaseCommand
    {
        // charge gained for each collected bubble (at normal rate)
        private const float BUBBLE_COLLECTION_VALUE = 0.32f;

        // charge gained for each collected shard (at normal rate)
        private const float SHARD_COLLECTION_VALUE = 0.06f;

        [Inject]
        public CompanionModel _companionModel { private get; set; }

        [Inject]
        public GameplayUISignals _gameplayUISignals { private get; set; }

        public CollectForCompanionCommand()
        {
        }

        public void Execute(ICompanionCollectible companionCollectible)
        {
            if (_companionModel.isEnabled && !_companionModel.isChargeUpDisabledByFireworks)
            {
                var bubble = companionCollectible as BubbleData;
                var shard = companionCollectible as ShardData;
                // A collectible that is neither a bubble nor a shard throws, rather than counting
                // as zero.
                if (bubble == null && shard == null)
                {
                    throw new UnityException("Trying to collect an unknown companion collectible: "
                        + companionCollectible);
                }

                var value = 0f;

                if (bubble != null)
                {
                    value = BUBBLE_COLLECTION_VALUE;
                }

                if (shard != null)
                {
                    value = SHARD_COLLECTION_VALUE;
                }

                // trigger with bonus :D
                _companionModel.collected += value * _companionModel.fillUpSpeed;

                // This is a loop rather than an if because one item can cross the threshold more
                // than once. With collected at 4.0, a bubble at fill-up speed 2 adds 0.64 to reach
                // 4.64; against a threshold of 4.2 that leaves 0.44 and one pending power-up.
                while (_companionModel.collected >= _companionModel.neededForSpawn)
                {
                    // AN OVERFLOW IS POSSIBLE WITH THE BONUS
                    _companionModel.collected -= _companionModel.neededForSpawn;
                    _companionModel.unspawnedPowerUpsCount++;
                }

                // The remainder as a fraction of the threshold, which stays below 1 after the loop
                // for a positive threshold.
                _gameplayUISignals.toUI.setCompanionGaugeProgress.Dispatch(
                    _companionModel.collected / _companionModel.neededForSpawn);
            }
        }
    }
}
