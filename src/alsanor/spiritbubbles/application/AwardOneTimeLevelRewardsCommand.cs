/*
 * Grants the coins of a level tier reward to the inventory. A null reward does nothing, and
 * nothing is saved here.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
    public class AwardOneTimeLevelRewardsCommand : BaseCommand {

        [Inject]
        public UserDataModel _userDataModel { private get; set; }

        public void Execute(LevelTierRewards rewards) {
            if (rewards != null) {
                _userDataModel.ModifyInventory( new CoinsTransaction(rewards.coins) );
            }
        }
    }
}
