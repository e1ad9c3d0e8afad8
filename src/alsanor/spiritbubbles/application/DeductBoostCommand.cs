/*
 * Removes one boost of the type given to Setup, and the base Execute then saves user data.
 */
using alsanor.spiritbubbles.gameplay;

namespace alsanor.spiritbubbles.application
{
	public class DeductBoostCommand : BaseModifyUserDataCommand
	{
		private BoostType _boostType;

		/// <summary>
		/// Returns this so that calls chain as Setup(type).Execute().
		/// </summary>
		public DeductBoostCommand Setup(BoostType boostType)
		{
			_boostType = boostType;
			return this;
		}

		protected override void ChangeData()
		{
            // None is the field's default value, so it shows that Setup was not called before
            // Execute.
            if( _boostType == BoostType.None) {
                SBDebug.LogError("Invalid boost type. Call Setup before Execute.", _boostType.ToString());
            }
            _userDataModel.ModifyInventory(new BoostTransaction(_boostType, -1));
        }
	}
}
