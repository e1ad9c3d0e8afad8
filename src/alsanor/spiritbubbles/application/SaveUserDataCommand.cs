/*
 * Writes inventory and then progress to local storage. Execute is virtual, so subclasses may
 * override it.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
	public class SaveUserDataCommand: BaseCommand
	{
		[Inject]
		public LocalUserDataService _userDataService { private get; set; }

		public virtual void Execute()
		{
			_userDataService.SaveInventory();
			_userDataService.SaveProgress();
		}
	}
}
