/*
 * Migrates user progress from format version 2 to 3 in city 1. It sets the resource type of the
 * factories at branch 1, levels 11, 21 and 41, to Common, Rare and Epic. It also sets the unlocked
 * city count to 2 when building progress exists at 1-1-80.
 */
using alsanor.spiritbubbles.city;

namespace alsanor.spiritbubbles.application
{
    public class MigrateProgressForSFFactoriesAndCitiesUnlocked : BaseMigration<UserProgress>
    {
        public override int FromFormatVersion
        {
            get
            {
                return 2;
            }
        }

        public override int ToFormatVersion
        {
            get
            {
                return 3;
            }
        }

        public override void Execute(UserProgress data)
        {
            FixFactories(data);
            FixCitiesUnlocked(data);
        }

        private void FixFactories(UserProgress data)
        {
            CityProgress cityProgress = data.GetCityProgress(1);
            FixFactory(cityProgress, new NodePath(1, 1, 11), Resource.Type.Common);
            FixFactory(cityProgress, new NodePath(1, 1, 21), Resource.Type.Rare);
            FixFactory(cityProgress, new NodePath(1, 1, 41), Resource.Type.Epic);
        }

        private void FixFactory(CityProgress cityProgress, NodePath path, Resource.Type resourceType)
        {
            BuildingProgress buildingProgress = cityProgress.GetBuildingProgress(path);
            // Buildings that are missing or hold no factory progress are left unchanged.
            if (buildingProgress != null && buildingProgress.factoryProgress != null)
            {
                buildingProgress.factoryProgress.resourceType = resourceType;
            }
        }

        private void FixCitiesUnlocked(UserProgress data)
        {
            CityProgress cityProgress = data.GetCityProgress(1);

            // Building progress at 1-1-80 is the placeholder that the 1→2 migration stores when
            // the player had progressed past branch level 80.
            bool sfProgressFinished = cityProgress.GetBuildingProgress(new NodePath(1, 1, 80)) != null;

            if (sfProgressFinished)
            {
                data.worldProgress.citiesUnlocked = 2; // must be set as we reverted all progress and citiesUnlocked would be INT.MAX now
            }
        }
    }

}
