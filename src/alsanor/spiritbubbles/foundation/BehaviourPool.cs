/*
 * Makes the base pool's spawning public; the default null parent means the pool's own transform.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.foundation
{
    public class BehaviourPool<T> : BaseBehaviourPool<T> where T : MonoBehaviour
    {
        public T Spawn(Transform parent = null)
        {
            return SpawnInternal(parent);
        }
    }
}
