/*
 * Fills a tracking dictionary with short keys describing the player's state: coins, lives, maximum
 * lives, last played level, city and tier progress, resource counts in the current city and game
 * language. Missing data is reported instead of skipped. Inventory values default to -1 when there
 * is no inventory, and progress keys are left out entirely when there is no progress.
 */
using System.Collections.Generic;
using Alsanor.Tracking.Parameters;

namespace alsanor.spiritbubbles.application
{
	public class ApplicationTrackingParameterProvider : IParameterProvider
	{
		[Inject]
		public UserDataModel _userDataModel {private get; set;}

		[Inject]
		public ConfigService _configService {private get; set;}

		public void AddParametersTo(Dictionary<string, object> data)
		{
			// Every inventory value starts at -1, so a missing inventory or an unready config
			// still writes the keys, with -1 meaning unknown.
			int coins = -1;
			int lives = -1;
			int maxLives = -1;

			IUserInventoryReadonly inventory = this._userDataModel.GetInventory();

			if (inventory != null)
			{
				coins = inventory.GetCoins();
				var livesModel = inventory.GetLivesModel();
				lives = livesModel.GetLives();
				// Maximum lives depends on the lives config, so it stays -1 while the config
				// service is not set up, even when coins and lives are known.
				if (this._configService.IsSetup())
				{
					LivesConfig livesConfig = this._configService.GetConfig<LivesConfig>();
					maxLives = livesConfig.GetLivesMax(livesModel);
				}
			}

			data["hac"] = coins;
			data["lives"] = lives;
			data["max_lvs"] = maxLives;

			// Written whether or not user data exists, because it comes from local history rather
			// than the user data model.
			data["lvl_id"] = LocalHistory.Instance.lastPlayedLevelId;

			UserProgress userProgress = this._userDataModel.progress;

			if (userProgress != null)
			{
				alsanor.spiritbubbles.city.TierPath tierPath = userProgress.GetMaxTierPath();
				data["c_c"] = userProgress.worldProgress.currentCity;
				data["max_c"] = userProgress.worldProgress.citiesUnlocked;
				data["max_id"] = tierPath.ToFormattedId();
				data["max_l"] = tierPath.nodePath.ToCityAndLevel();

				// Resource counts come only from the current city's progress, not a total across
				// cities.
				CityProgress cityProgress = userProgress.GetCurrentCityProgress();
				ResourceCollection resources = cityProgress.GetResources();

				int common = resources.GetAmountOfType(Resource.Type.Common);
				int rare = resources.GetAmountOfType(Resource.Type.Rare);
				int epic = resources.GetAmountOfType(Resource.Type.Epic);

				data["r1"] = common;
				data["r2"] = rare;
				data["r3"] = epic;
			}

			data["game_lng"] = LocalizationService.GetCurrentLanguage().ToString();
		}
	}
}
