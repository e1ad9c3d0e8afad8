namespace alsanor.spiritbubbles.gameplay
{
	/// <summary>
	/// Counts shards still alive in the level.
	/// </summary>
	public class ShardsModel
	{
		/// <summary>
		/// If you consider objective complete once all shards (including Shard Generators) have been destroyed, this will help.
		/// </summary>
		public int activeShardsCount;
	}
}
