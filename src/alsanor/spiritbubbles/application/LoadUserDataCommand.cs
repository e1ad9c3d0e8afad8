/*
 * Loads inventory and then progress from local storage, and saves both straight back through the
 * normal save path.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
	public class LoadUserDataCommand: BaseCommand
	{
		[Inject]
		public CommandFactory _commandFactory { private get; set; }

		[Inject]
		public LocalUserDataService _userDataService { private get; set; }

		public void Execute()
		{
			_userDataService.LoadInventory();
			_userDataService.LoadProgress();

			_commandFactory.Get<SaveUserDataCommand>().Execute();
		}
	}
}
