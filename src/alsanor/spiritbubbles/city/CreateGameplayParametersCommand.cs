/*
 * Assembles the start parameters for one level tier. It takes the level and tier definitions from
 * the current city config, the companion from the current city content, content overrides for the
 * tier path, and reward and builder data from the city model.
 */
using alsanor.spiritbubbles.city.config;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.city
{
	public class CreateGameplayParametersCommand : BaseCommand
	{
		public CreateGameplayParametersCommand ()
		{
		}
		
		[Inject]
		public CityModel _cityModel {private get; set;}
		
		[Inject]
		public ConfigService _configService {private get; set;}

		[Inject]
		public ContentService _contentService {private get; set;}

		public GameplayStartParameters Execute(TierPath tierPath)
		{

			LevelNodeConfig nodeConfig = _cityModel.cityConfig.GetLevelNodeConfig(tierPath.nodePath);
			string companionId = _contentService.GetCurrentCityContent().GetWorldCityConfig().companionId;
			// Tiers are numbered from 1 but the list is zero-based, so tier 1 reads tiers[0]; a
			// tier of 0, or one above the list size, is out of range.
			LevelTierConfig nodeTierConfig = nodeConfig.tiers[tierPath.tier-1];
			LevelTierOverrides tierOverrides = _configService.GetConfig<ContentOverridesConfig>().GetLevelTierOverridesAtPath(tierPath);
			GameplayStartParameters parameters = new GameplayStartParameters();
			parameters.levelName = nodeTierConfig.levelDefinitionName;
			parameters.levelNumberText = LevelNodeNameHelper.GetNumber(tierPath.nodePath, _cityModel.cityConfig);
			parameters.tierPath = tierPath;
			parameters.potentialOneTimeRewards = _cityModel.GetPotentialOneTimeRewards(tierPath.nodePath);
			parameters.resourceRewards = nodeTierConfig.resourceRewards;
			parameters.builderReward = _cityModel.GetUncollectedBuilderAtTier (tierPath);
			parameters.backgroundId = nodeConfig.backgroundId;
			parameters.overrides = tierOverrides;
			parameters.companionId = companionId;
			return parameters;
		}
	}
}
