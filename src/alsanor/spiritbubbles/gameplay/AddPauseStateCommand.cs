/*
 * Pushes a pause reason onto the shared stack, then reapplies pause state.
 */
namespace alsanor.spiritbubbles.gameplay
{
	public class AddPauseStateCommand : UpdatePauseStateCommand
	{
		public void Execute(PauseReason reason)
		{
			_pauseModel.PushPauseReason(reason);
			ApplyCurrentState();
		}
	}
}
