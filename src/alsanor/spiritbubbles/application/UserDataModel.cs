/*
 * Holds the player's inventory and progress; readers get the inventory through a read-only
 * interface, and changes are applied by passing a transaction.
 */
namespace alsanor.spiritbubbles.application
{
	public class UserDataModel
	{
		public UserInventory inventory;

		public UserProgress progress;

		public IUserInventoryReadonly GetInventory()
		{
			return inventory;
		}

		public void ModifyInventory(BaseInventoryTransaction transaction)
		{
			transaction.Execute(inventory);
		}
	}
}
