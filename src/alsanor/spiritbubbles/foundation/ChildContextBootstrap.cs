/*
 * Context view whose subclass runs its setup in OnAwake during Unity's Awake.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.foundation {
	public abstract class ChildContextBootstrap : ContextView {
		public BaseControllerContext context;

		protected abstract void OnAwake();

		private void Awake() {
			OnAwake();
		}
	}
}
