/*
 * Listens for the cauldron engine's shard-collected events from construction until deconstruction.
 * For each collected shard it has the engine remove the shard's view and lowers the model's active
 * shard count.
 */
namespace alsanor.spiritbubbles.gameplay
{
	using strange.extensions.mediation;
	using alsanor.spiritbubbles.foundation;

	public class ShardsController : BaseController
	{
		[Inject]
		public ShardsModel _shardsModel { private get; set; }

		[Inject]
		public ICauldronsEngine _cauldronsEngine { private get; set; }

		[Inject]
		public IShardsEngine _shardsEngine { private get; set; }


		protected override void OnPostConstruct()
		{
			_cauldronsEngine.ShardCollectedSignal.AddListener(HandleShardCollected);
		}

		protected override void OnDeconstruct()
		{
			_cauldronsEngine.ShardCollectedSignal.RemoveListener(HandleShardCollected);
		}

		private void HandleShardCollected(ShardData shard)
		{
			_shardsEngine.RemoveShard(shard);
			// The count drops once per collected event and is never raised here.
			_shardsModel.activeShardsCount--;
		}
	}
}
