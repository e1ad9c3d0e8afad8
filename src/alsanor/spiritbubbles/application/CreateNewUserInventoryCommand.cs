/*
 * Replaces the model's inventory with a new one whose lives start at the config's base livesMax.
 * The previous inventory is dropped, and nothing is saved here.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
	public class CreateNewUserInventoryCommand: BaseCommand
	{
		[Inject]
		public UserDataModel _userDataModel { private get; set; }
		
		[Inject]
		public ConfigService _configService { private get; set; }

		public void Execute() 
		{
			SBDebug.AddBreadcrumb( "Creating new UserInventory" );

			// Create new inventory
			UserInventory inventory = new UserInventory();
			inventory.livesModel.lives = _configService.GetConfig<LivesConfig>().livesMax;

			_userDataModel.inventory = inventory;
		}
	}
}
