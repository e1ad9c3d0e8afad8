/*
 * Connects engine signals to the companion commands while this controller is constructed. Each
 * collected bubble or shard first adds charge, then tries to spawn pending power-ups. When the
 * level stops scrolling, the spawn attempt runs again, because spawning is skipped while the level
 * moves.
 */
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
    public class CompanionController : BaseCommandController
    {
        [Inject]
        public ICauldronsEngine _cauldronsEngine { private get; set; }

        [Inject]
        public ILevelScrollEngine _levelScrollEngine { private get; set; }

        public CompanionController()
        {
        }

        protected override void OnPostConstruct()
        {
            _cauldronsEngine.BubbleCollectedSignal.AddListener(HandleBubbleCollected);
            _cauldronsEngine.ShardCollectedSignal.AddListener(HandleShardCollected);
            _levelScrollEngine.StoppedScrollingSignal.AddListener(HandleLevelStoppedScrolling);
        }

        /// <summary>
        /// Removes exactly the listeners added in OnPostConstruct, so a deconstructed controller no
        /// longer reacts to collections or scroll stops.
        /// </summary>
        protected override void OnDeconstruct()
        {
            _cauldronsEngine.BubbleCollectedSignal.RemoveListener(HandleBubbleCollected);
            _cauldronsEngine.ShardCollectedSignal.RemoveListener(HandleShardCollected);
            _levelScrollEngine.StoppedScrollingSignal.RemoveListener(HandleLevelStoppedScrolling);
        }

        private void HandleBubbleCollected(BubbleData bubble)
        {
            HandleCollected(bubble);
        }

        private void HandleShardCollected(ShardData shard)
        {
            HandleCollected(shard);
        }

        /// <summary>
        /// Charging comes first, so a power-up earned by this very item can spawn in the same call.
        /// </summary>
        private void HandleCollected(ICompanionCollectible collectible) {
            GetCommand<CollectForCompanionCommand>().Execute(collectible);
            GetCommand<TrySpawningCompanionPowerUpsCommand>().Execute();
        }

        private void HandleLevelStoppedScrolling()
        {
            GetCommand<TrySpawningCompanionPowerUpsCommand>().Execute();
        }
    }
}
