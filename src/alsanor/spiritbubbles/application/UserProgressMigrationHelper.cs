/*
 * Gives migrations path-based queries and deletion on a UserProgress, finding the CityProgress
 * through the path's city field.
 */
using alsanor.spiritbubbles.city;

namespace alsanor.spiritbubbles.application
{
    public class UserProgressMigrationHelper
    {
        UserProgress _data;

        public UserProgressMigrationHelper(UserProgress data)
        {
            _data = data;
        }

        public bool HasBuildingProgressAt(NodePath nodePath)
        {
            CityProgress cityProgress = _data.GetCityProgress(nodePath.city);
            BuildingProgress buildingProgress = cityProgress.GetBuildingProgress(nodePath);
            return buildingProgress != null;
        }

        public bool HasLevelProgressAt(NodePath nodePath)
        {
            CityProgress cityProgress = _data.GetCityProgress(nodePath.city);
            LevelProgress levelProgress = cityProgress.GetLevelProgress(nodePath);
            return levelProgress != null;
        }

        /// <summary>
        /// Only a building with factory progress moves its resourcesEarned into the current
        /// device's gathered resources before removal; other buildings are removed without moving
        /// any resources. The entry is removed even when no building exists, which then changes
        /// nothing.
        /// </summary>
        public void BuildingDeleted(NodePath nodePath)
        {
            CityProgress cityProgress = _data.GetCityProgress(nodePath.city);
            BuildingProgress buildingProgress = cityProgress.GetBuildingProgress(nodePath);


            if (buildingProgress != null)
            {
                if (buildingProgress.factoryProgress != null)
                {
                    ResourceCollection resourceCollection = buildingProgress.resourcesEarned;
                    foreach (Resource resource in resourceCollection)
                    {
                        cityProgress.gatheredResources.AddResource(resource);
                    }
                }
            }

            cityProgress.SetBuildingProgress(nodePath, null);
        }
    }

}
