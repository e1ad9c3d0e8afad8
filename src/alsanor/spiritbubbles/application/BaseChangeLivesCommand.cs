/*
 * Runs a subclass's change to the lives model, then saves user data only when the life count
 * differs from before.
 */
using System;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
	public abstract class BaseChangeLivesCommand : BaseCommand
	{
		[Inject]
		public UserDataModel _userDataModel { private get; set; }

		[Inject]
		public CommandFactory _commandFactory { private get; set; }

		public void Execute(DateTime now) {
            LivesModel livesModel = _userDataModel.inventory.livesModel;
            int lives = livesModel.lives;

            ChangeLives(livesModel, now);

            int newLives = livesModel.lives;

            // Only the count is compared, so a change to nextIncrementTime alone, or a decrement
            // clamped at zero, triggers no save.
            if (newLives != lives) {
                _commandFactory.Get<SaveUserDataCommand>().Execute();
            }
        }

        protected abstract void ChangeLives(LivesModel livesModel, DateTime now);
    }
}
