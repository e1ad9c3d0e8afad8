/*
 * Sets up the city model for the current city from several sources: the city config from the
 * current content loader, the player's progress for that city, tutorial progress, the balancing
 * config and the inventory. It then sets the model's city from the player's world progress.
 */
using alsanor.spiritbubbles.city;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.city
{
	public class LoadCityConfigAndSetupMetagameCommand : BaseCommand
	{
		public LoadCityConfigAndSetupMetagameCommand ()
		{
		}

		[Inject]
		public ContentService _contentService{private get; set;}

		[Inject]
		public CityModel _cityModel{private get; set;}

		[Inject]
		public UserDataModel _userDataModel{private get; set;}

		[Inject]
		public ConfigService _configService{ private get; set;}

		public void Execute()
		{
			ICityContentLoader contentLoader = _contentService.GetCurrentCityContentLoader();
			var cityConfig = contentLoader.GetCityConfig();
			var balancingGeneralConfig = _configService.GetConfig<BalancingGeneralConfig>();

			_cityModel.Setup(cityConfig, _userDataModel.progress.GetCurrentCityProgress(),
				_userDataModel.progress.tutorialsProgress,
				balancingGeneralConfig,
				_userDataModel.inventory);

			_cityModel.city = _userDataModel.progress.worldProgress.currentCity;
		}
	}
}
