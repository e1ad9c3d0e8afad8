/*
 * Unlocks a feature in user progress and saves user data, but only if it was still locked, so
 * repeated calls save once.
 */
using alsanor.spiritbubbles.foundation;
namespace alsanor.spiritbubbles.application
{

	public class UnlockFeatureCommand : BaseCommand
	{
		[Inject]
		public UserDataModel _userDataModel {private get; set;}

		[Inject]
		public CommandFactory _commandFactory {private get; set;}

		public void Execute (string feature)
		{
			if(!_userDataModel.progress.IsFeatureUnlocked(feature))
			{
				_userDataModel.progress.UnlockFeature (feature);
				_commandFactory.Get<SaveUserDataCommand>().Execute();
			}
		}
	}
}
