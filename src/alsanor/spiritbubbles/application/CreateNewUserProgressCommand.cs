/*
 * Replaces the model's progress with an empty UserProgress after logging a breadcrumb; nothing is
 * saved here.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
	public class CreateNewUserProgressCommand: BaseCommand
	{
		[Inject]
		public UserDataModel _userDataModel { private get; set; }
		
		public void Execute()
        {
            SBDebug.AddBreadcrumb( "Creating new UserProgress" );
            _userDataModel.progress = new UserProgress();
        }
	}
}
