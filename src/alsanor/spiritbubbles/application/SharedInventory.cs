/*
 * Holds inventory data that travels inside user progress and is merged across devices, plus a
 * small serializable receipt of id, resource type and amount. Merge builds a new instance from the
 * local and remote copies instead of editing either one.
 */
using System;

namespace alsanor.spiritbubbles.application
{
	[Serializable]
	public class ResourceTransactionReceipt
	{
		public string id;

		public Resource.Type type;

		public int amount;

		public ResourceTransactionReceipt()
		{
		}

		public ResourceTransactionReceipt(string id, Resource.Type type, int amount)
		{
			this.id = id;
			this.type = type;
			this.amount = amount;
		}
	}
	[Serializable]
	public class SharedInventory
	{
		public bool hasUnlockedExtendedLives;

		public DeviceBasedFloat deviceBasedPlayerSpending = new DeviceBasedFloat();

		/// <summary>
		/// Copies the locally recorded spent-dollar total into the device-based value, so a save or
		/// merge carries spending only up to the last call.
		/// </summary>
		public void UpdateDeviceBasedPlayerSpending()
		{
			deviceBasedPlayerSpending.SetValue(LocalHistory.Instance.amountOfSpentDollars);
		}

		public static SharedInventory Merge(SharedInventory localSharedInventory, SharedInventory remoteSharedInventory)
		{
			SharedInventory sharedInventory = new SharedInventory();
			// Once either side has unlocked extended lives it stays unlocked; e.g. local false and
			// remote true gives true.
			sharedInventory.hasUnlockedExtendedLives = (localSharedInventory.hasUnlockedExtendedLives || remoteSharedInventory.hasUnlockedExtendedLives);
			sharedInventory.deviceBasedPlayerSpending = DeviceBasedFloat.Merge(localSharedInventory.deviceBasedPlayerSpending, remoteSharedInventory.deviceBasedPlayerSpending);
			return sharedInventory;
		}
	}
}
