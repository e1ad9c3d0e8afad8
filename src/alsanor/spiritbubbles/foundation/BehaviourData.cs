/*
 * Data base that stores its behaviour through an explicit interface property.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.foundation {
	public abstract class BehaviourData<T> : IBehaviourData<T> where T : MonoBehaviour {
		T IBehaviourData<T>.Behaviour { get; set; }
	}
}
