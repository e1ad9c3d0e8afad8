/*
 * Runs a stack of game states. Start injects and activates a state, and ChangeState replaces the
 * current state at the same depth. PushState suspends the current state under a child, and
 * PopState ends the child and reruns HandleStart on its parent. Every transition goes through End,
 * which refuses to leave an inactive state, so an active state can leave only once.
 */
using strange.extensions.injector.api;

namespace alsanor.spiritbubbles.foundation
{
	public abstract class State : IState
	{
		IInjector _injector;
		State _parentState;
		bool _isActive;

		public void Start(IInjector injector, State previousState = null)
		{
			_injector = injector;
			_injector.Inject(this);
			_isActive = true;
			HandleStart(previousState);
		}

		protected virtual void HandleStart(State previousState)
		{
		}

		protected virtual void HandleEnd(State nextState)
		{
		}

		// replaces this state; the new one returns to the same parent when popped
		protected void ChangeState(State nextState)
		{
			if (End(nextState))
			{
				nextState._parentState = _parentState;
				nextState.Start(_injector, this);
			}
		}

		// suspends this state until the pushed one pops itself
		protected void PushState(State nextState)
		{
			if (End(nextState))
			{
				nextState._parentState = this;
				nextState.Start(_injector, this);
			}
		}

		protected void PopState()
		{
			if (_parentState == null)
			{
				SBDebug.LogError("PopState without a state to return to", GetType().Name);
				return;
			}
			if (End(_parentState))
			{
				// The parent is reactivated without being injected again, and HandleStart receives
				// the popped child as previousState.
				_parentState._isActive = true;
				_parentState.HandleStart(this);
			}
		}

		bool End(State nextState)
		{
			if (!_isActive)
			{
				SBDebug.LogWarning("State transition from an inactive state", GetType().Name);
				return false;
			}
			_isActive = false;
			HandleEnd(nextState);
			return true;
		}
	}
}
