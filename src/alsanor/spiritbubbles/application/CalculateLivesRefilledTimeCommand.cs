/*
 * Computes when the player's lives will be back at the maximum. It returns the current time if
 * they already are. Otherwise it returns the next scheduled increment plus one full interval for
 * each further missing life.
 */
using System;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
	public class CalculateLivesRefilledTimeCommand : BaseCommand
	{
		[Inject]
		public ConfigService _configService { private get; set; }
		[Inject]
		public UserDataModel _userDataModel { private get; set; }

		public DateTime Execute ()
		{
			var userInventory = _userDataModel.GetInventory();
			var livesModel = userInventory.GetLivesModel();
			var livesConfig = _configService.GetConfig<LivesConfig>();
			if (livesConfig.IsFull(livesModel))
			{
				return DateTime.UtcNow;
			}
			var livesMissing = livesConfig.GetLivesMax(livesModel) - livesModel.GetLives();
			var nextLifeTime = userInventory.GetLivesModel().GetNextIncrementTime();
			
			// The next increment already covers one missing life; for example, 3 missing lives
			// with a 1800 second interval add 2 × 1800 = 3600 seconds to it.
			if (livesMissing > 1) 
			{
				var secondsToNextLife = livesConfig.incrementTimeIntervalSeconds * (livesMissing - 1);
				var addSeconds = new TimeSpan(0, 0, secondsToNextLife);
				nextLifeTime = nextLifeTime.Add(addSeconds);
			}

			return nextLifeTime;
		}
	}
}
