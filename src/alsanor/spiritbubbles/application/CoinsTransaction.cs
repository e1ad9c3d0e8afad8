/*
 * Adds a signed delta to an inventory's coins; negative values subtract, and nothing clamps the
 * total.
 */
namespace alsanor.spiritbubbles.application
{
	public class CoinsTransaction : BaseInventoryTransaction
	{
		private readonly int _delta;

		public CoinsTransaction(int delta)
		{
			_delta = delta;
		}

		public override void Execute(UserInventory inventory)
		{
			inventory.coins += _delta;
		}
	}
}
