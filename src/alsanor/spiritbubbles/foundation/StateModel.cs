/*
 * Shares one State reference, rootState, through a plain public field.
 */
namespace alsanor.spiritbubbles.foundation
{
	public class StateModel
	{
		public State rootState;
	}
}
