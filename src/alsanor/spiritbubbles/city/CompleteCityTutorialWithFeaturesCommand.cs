/*
 * Marks a city tutorial as done without playing it. The tutorial's command is created from its
 * commandType only to read its FeatureUnlocks. Each of those features is then unlocked, and the
 * tutorial id is completed last.
 */
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.city
{
    public class CompleteCityTutorialWithFeaturesCommand : BaseCommand
    {
        [Inject]
        public UserDataModel _userDataModel { private get; set; }

        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        public void Execute(CityTutorial tutorial)
        {
            BaseTutorialCommand tutorialCommand = _commandFactory.Get(tutorial.commandType) as BaseTutorialCommand;
            foreach (var feature in tutorialCommand.FeatureUnlocks)
                _commandFactory.Get<UnlockFeatureCommand>().Execute(feature);
            _commandFactory.Get<CompleteTutorialCommand>().Execute(tutorial.tutorialId);
        }
    }
}
