/*
 * Builds the localized text naming the range of levels where a building's builders can be
 * collected. It does this by scanning every builder location for the lowest and highest tier
 * level.
 */
using alsanor.spiritbubbles.city.config;
using alsanor.spiritbubbles.application;


namespace alsanor.spiritbubbles.city
{
	public static class BuildersTextHelper
	{
		public static string GetBuildersLocationText(IBuildersDependentConfig buildingConfig)
		{
			// Both bounds start at the opposite int limits so the first builder's level sets each
			// of them. For example, levels 4, 2 and 7 give 2 and 7.
			int globalMinLevelCoords = int.MaxValue;
			int globalMaxLevelCoords = int.MinValue;
			foreach(BuilderLocation builderLocationConfig in buildingConfig.GetBuilders())
			{
				if(builderLocationConfig.tierPath.Level < globalMinLevelCoords)
				{
					globalMinLevelCoords = builderLocationConfig.tierPath.Level;
				}

				if(builderLocationConfig.tierPath.Level > globalMaxLevelCoords)
				{
					globalMaxLevelCoords = builderLocationConfig.tierPath.Level;
				}
			}

			return L.Format(LocaKeys.CITY_collect_builders_from_to, globalMinLevelCoords, globalMaxLevelCoords);
		}
	}
}
