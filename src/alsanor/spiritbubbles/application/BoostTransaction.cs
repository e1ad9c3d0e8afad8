/*
 * Carries a boost type and a signed delta and applies them to the inventory's matching boost count
 * when executed.
 */
using alsanor.spiritbubbles.gameplay;

namespace alsanor.spiritbubbles.application
{
	public class BoostTransaction : BaseInventoryTransaction
	{
		private readonly BoostType _boostType;

		private readonly int _delta;

		public BoostTransaction(BoostType boostType, int delta)
		{
			_boostType = boostType;
			_delta = delta;
		}

		public override void Execute(UserInventory inventory)
		{
			inventory.ChangeBoostAmount(_boostType, _delta);
		}
	}
}
