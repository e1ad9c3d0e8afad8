/*
 * Declares read-only queries of coins, the lives model, the daily challenge model and per-type
 * boost amounts.
 */
using alsanor.spiritbubbles.gameplay;

namespace alsanor.spiritbubbles.application
{
	public interface IUserInventoryReadonly
	{
		int GetCoins();
		ILivesModelReadonly GetLivesModel();
		DailyChallengeModel GetDailyChallengeModel();
		int GetBoostAmount(BoostType boostType);
	}
}
