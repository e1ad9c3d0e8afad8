/*
 * Enables the world hub button only when more than one city is unlocked: with one city the UI
 * receives false, with two or more it receives true.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.city
{
    public class SetupCityUICommand : BaseCommand
	{
        [Inject]
        public alsanor.spiritbubbles.application.UserDataModel _userDataModel { private get; set; }
        [Inject]
        public CitySignals _citySignals { private get; set; }

        public void Execute()
        {
            bool hasMoreThanOneCity = _userDataModel.progress.worldProgress.citiesUnlocked > 1;
            _citySignals.toUI.setWorldHubButtonEnabledSignal.Dispatch(hasMoreThanOneCity);
        }
    }
}
