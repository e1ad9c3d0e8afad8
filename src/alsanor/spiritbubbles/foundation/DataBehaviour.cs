/*
 * Behaviour that holds its data object and can destroy its own GameObject.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.foundation
{
	public abstract class DataBehaviour<T> : MonoBehaviour {
		public T data;

		public void DestroyGameObject() {
			Destroy(gameObject);
		}
	}
}
