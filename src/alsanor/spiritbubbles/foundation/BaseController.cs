/*
 * Setup and teardown hooks: injection's PostConstruct calls OnPostConstruct, and the owning
 * context's destroy handling calls Deconstruct.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.foundation {
	public abstract class BaseController {
		protected abstract void OnPostConstruct();
		protected abstract void OnDeconstruct();

		[PostConstruct]
		public void PostConstruct() {
			OnPostConstruct();
		}

		public void Deconstruct() {
			OnDeconstruct();
		}
	}
}
