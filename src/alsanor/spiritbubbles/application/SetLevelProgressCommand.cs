/*
 * Records a level's result in its city's progress and saves user data.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
    public class SetLevelProgressCommand : BaseCommand
    {
        [Inject]
        public UserDataModel _userDataModel { private get; set; }

        [Inject]
        public CommandFactory _commandFactory { protected get; set; }

        /// <summary>
        /// GetCityProgress must return non-null for nodePath.city, because its result is used
        /// directly.
        /// </summary>
        public void Execute(city.NodePath nodePath, LevelProgress newProgress) {
            int cityId = nodePath.city;
            CityProgress cityProgress = _userDataModel.progress.GetCityProgress(cityId);

            LevelProgress existingProgress = cityProgress.GetLevelProgress(nodePath);

            // A first result is stored as given. Otherwise LevelProgress.Merge combines the stored
            // and new results, and the merged value replaces the entry.
            LevelProgress progressToSave = null;
            if (existingProgress == null) {
                progressToSave = newProgress;
            }
            else {
                progressToSave = LevelProgress.Merge(existingProgress, newProgress);
            }

            cityProgress.SetLevelProgress(nodePath, progressToSave);

            _commandFactory.Get<SaveUserDataCommand>().Execute();
        }
    }
}
