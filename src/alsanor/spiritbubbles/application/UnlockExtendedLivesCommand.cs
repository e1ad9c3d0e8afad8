/*
 * Applies the extended-lives unlock transaction, built from the lives config, to the inventory,
 * marks the shared inventory as unlocked, then saves. The flag is set before saving so the saved
 * data includes it.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.application
{
    public class UnlockExtendedLivesCommand : foundation.BaseCommand
    {

        [Inject] public foundation.CommandFactory _commandFactory { private get; set; }
        [Inject] public UserDataModel _userDataModel { private get; set; }
        [Inject] public ConfigService _configService { private get; set; }

        public void Execute()
        {
            LivesConfig livesConfig = _configService.GetConfig<LivesConfig>();
            _userDataModel.ModifyInventory(new UnlockExtendedLivesTransaction(livesConfig));
            _userDataModel.progress.sharedInventory.hasUnlockedExtendedLives = true;
            _commandFactory.Get<SaveUserDataCommand>().Execute();
        }
    }

}
