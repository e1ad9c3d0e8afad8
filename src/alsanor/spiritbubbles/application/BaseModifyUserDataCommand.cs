/*
 * Template for user data edits: subclasses implement ChangeData, and Execute runs it and then
 * always saves user data through SaveUserDataCommand.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
	public abstract class BaseModifyUserDataCommand : BaseCommand
	{
		[Inject]
		public CommandFactory _commandFactory { private get; set; }

		[Inject]
		public UserDataModel _userDataModel { protected get; set; }

		public void Execute()
		{
			ChangeData();
			_commandFactory.Get<SaveUserDataCommand>().Execute();
		}

		protected abstract void ChangeData();
	}
}
