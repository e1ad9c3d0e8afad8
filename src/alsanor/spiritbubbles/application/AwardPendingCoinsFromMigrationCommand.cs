/*
 * Keeps a running total of pending coins in PlayerPrefs and later moves it into the user
 * inventory. AddCoinsAsPending adds to the total, e.g. two calls with 50 store 100. Execute grants
 * the total, saves user data and resets the total to zero.
 */
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
	public class AwardPendingCoinsFromMigrationCommand : BaseCommand
	{
		private const string PLAYER_PREFS_KEY = "PENDING_COINS_FROM_MIGRATION";

		[Inject]
		public CommandFactory _commandFactory { private get; set; }

		[Inject]
		public UserDataModel _userDataModel { private get; set; }
		
		public void Execute() {
			int coins = PlayerPrefs.GetInt(PLAYER_PREFS_KEY, 0);
			if(coins > 0)
			{
				_userDataModel.ModifyInventory(new CoinsTransaction(coins));
				_commandFactory.Get<SaveUserDataCommand>().Execute();
				
				// The total is reset only after the save, so an interruption before the save
				// leaves the coins pending rather than lost.
				PlayerPrefs.SetInt(PLAYER_PREFS_KEY, 0);
				PlayerPrefs.Save();
			}
		}

		public static void AddCoinsAsPending(int amount) {
			int coins = PlayerPrefs.GetInt(PLAYER_PREFS_KEY, 0);
			PlayerPrefs.SetInt(PLAYER_PREFS_KEY, coins + amount);
			PlayerPrefs.Save();
		}
	}
}
