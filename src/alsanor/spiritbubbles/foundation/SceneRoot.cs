using UnityEngine;

namespace alsanor.spiritbubbles.foundation {
	// The root behaviour of a scene: found once the scene is loaded, then injected and set up with OnPostConstruct.
	public class SceneRoot : MonoBehaviour {

		/// <summary>
		/// Returns the first loaded active object of type T, or null when there is none.
		/// </summary>
		public static T GetInstance<T>() where T : SceneRoot {
			return FindObjectOfType<T>();
		}

		// Called by whoever loads the scene, after the injection.
		public virtual void OnPostConstruct() {
		}
	}
}
