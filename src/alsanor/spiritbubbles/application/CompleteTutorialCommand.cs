/*
 * Marks a tutorial complete in user progress and saves user data, but only when it was not already
 * complete, so repeated calls cause no extra save.
 */
using alsanor.spiritbubbles.foundation;
namespace alsanor.spiritbubbles.application
{

	public class CompleteTutorialCommand : BaseCommand
	{
		[Inject]
		public UserDataModel _userDataModel {private get; set;}

		[Inject]
		public CommandFactory _commandFactory {private get; set;}

		public void Execute (string tutorial)
		{
			if(!_userDataModel.progress.IsTutorialCompleted(tutorial))
			{
				_userDataModel.progress.CompleteTutorial (tutorial);
				_commandFactory.Get<SaveUserDataCommand>().Execute();
			}
		}
	}
}
