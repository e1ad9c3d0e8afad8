/*
 * Stores coins, lives, daily challenge state and three boost counts, and converts itself to and
 * from JSON storage data tagged with format version 1. Boost access switches on the boost type to
 * pick the matching field, and None or any unlisted type is logged as an error.
 */
using System;
using Alsanor.LitJSON;
using Alsanor.Services.Core.Data;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay;

namespace alsanor.spiritbubbles.application
{
	[Serializable]
	public class UserInventory : IUserInventoryReadonly
	{
		public int coins;

		public LivesModel livesModel = new LivesModel();

		public DailyChallengeModel dailyChallengeModel = new DailyChallengeModel();

		public int removeHingeBoostAmount;

		public int fireballBoostAmount;

		public int bombRushBoostAmount;

		public int GetCoins()
		{
			return coins;
		}

		public ILivesModelReadonly GetLivesModel()
		{
			return livesModel;
		}

		public DailyChallengeModel GetDailyChallengeModel()
		{
			return dailyChallengeModel;
		}

		public int GetBoostAmount(BoostType boostType)
		{
			// None or unknown types return 0 after logging, so callers cannot tell them apart from
			// an empty stock.
			int result = 0;
			switch (boostType)
			{
			case BoostType.RemoveHinge:
				result = removeHingeBoostAmount;
				break;
			case BoostType.Fireball:
				result = fireballBoostAmount;
				break;
			case BoostType.BombRush:
				result = bombRushBoostAmount;
				break;
			case BoostType.None:
			default:
				SBDebug.LogError("Invalid boost type", boostType.ToString());
				break;
			}
			return result;
		}

		public void ChangeBoostAmount(BoostType boostType, int delta)
		{
			// Counts are not clamped; e.g. 1 Fireball with delta -3 leaves -2. An invalid type
			// only logs and changes nothing.
			switch (boostType)
			{
			case BoostType.RemoveHinge:
				removeHingeBoostAmount += delta;
				break;
			case BoostType.Fireball:
				fireballBoostAmount += delta;
				break;
			case BoostType.BombRush:
				bombRushBoostAmount += delta;
				break;
			case BoostType.None:
			default:
				SBDebug.LogError("Invalid boost type", boostType.ToString());
				break;
			}
		}

		public JsonSerializedSBSData ToSbsData()
		{
			return new JsonSerializedSBSData(JsonMapper.ToJson(this), 1);
		}

		public static UserInventory FromSbsData(ISbsData sbsData)
		{
			if (sbsData == null)
			{
				throw new UnityEngine.UnityException("sbsData was null");
			}
			if (sbsData.Data == null)
			{
				throw new UnityEngine.UnityException("sbsData.Data was null");
			}
			// Rejects data written in a format newer than 1; older versions are read as they are,
			// with no migration step.
			if (1 < sbsData.FormatVersion)
			{
				throw new UnityEngine.UnityException("FormatVersion of foreign UserInventory was higher.");
			}
			UserInventory userInventory = JsonMapper.ToObject<UserInventory>(sbsData.Data);
			if (userInventory == null)
			{
				throw new UnityEngine.UnityException("Could not load user inventory");
			}
			UserInventory result = userInventory;
			return result;
		}

		private static class FormatVersion
		{
			public const int NUMBER = 1;
		}
	}
}
