/*
 * Removes one entry of a pause reason, then reapplies pause state.
 */
namespace alsanor.spiritbubbles.gameplay
{
	public class RemovePauseStateCommand : UpdatePauseStateCommand
	{
		public void Execute(PauseReason reason)
		{
			_pauseModel.PopPauseReason(reason);
			ApplyCurrentState();
		}
	}
}
