/*
 * Base for objects that each apply one change to a user inventory.
 */
namespace alsanor.spiritbubbles.application
{
	public abstract class BaseInventoryTransaction
	{
		public abstract void Execute(UserInventory inventory);
	}
}
