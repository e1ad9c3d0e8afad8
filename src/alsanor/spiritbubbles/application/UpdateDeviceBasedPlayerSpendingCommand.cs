using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
    /// <summary>
    /// Command to update the device based player spending value and save the user data.
    /// </summary>
    public class UpdateDeviceBasedPlayerSpendingCommand : BaseCommand
    {
        [Inject]
        public UserDataModel _userDataModel { private get; set; }

        [Inject]
        public CommandFactory _commandFactory { protected get; set; }

        /// <summary>
        /// Saves right after the update so that the new per-device spending value is persisted.
        /// </summary>
        public void Execute()
        {
            _userDataModel.progress.sharedInventory.UpdateDeviceBasedPlayerSpending();
            _commandFactory.Get<SaveUserDataCommand>().Execute();
        }        
    }

}
