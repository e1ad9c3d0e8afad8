/*
 * Adds a signed amount of one boost type to the inventory, e.g. Setup(type, -2) removes two, and
 * then saves through the base Execute.
 */
using alsanor.spiritbubbles.gameplay;

namespace alsanor.spiritbubbles.application
{
	public class ModifyBoostAmountCommand : BaseModifyUserDataCommand
	{
		private BoostType _boostType;
		private int _delta;

		public ModifyBoostAmountCommand Setup(BoostType boostType, int delta)
		{
			_boostType = boostType;
			_delta = delta;
			return this;
		}

		protected override void ChangeData()
		{
            // None is the unset default, so it flags a missing Setup call.
            if( _boostType == BoostType.None) {
                SBDebug.LogError("Invalid boost type. Call Setup before Execute.", _boostType.ToString());
            }
            _userDataModel.ModifyInventory(new BoostTransaction(_boostType, _delta));
        }
	}
}
