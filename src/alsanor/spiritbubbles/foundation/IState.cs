/*
 * Contract for a state started with an injector and an optional previous state.
 */
using strange.extensions.injector.api;

namespace alsanor.spiritbubbles.foundation
{
	public interface IState
	{
		void Start(IInjector injector, State previousState = null);
	}
}
