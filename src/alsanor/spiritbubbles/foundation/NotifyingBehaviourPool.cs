/*
 * Pool for components that implement INotifiablePooledBehaviour; Spawn calls OnSpawned on each
 * instance after it is taken and parented.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.foundation
{
    public class NotifyingBehaviourPool<T> : BaseBehaviourPool<T> where T : MonoBehaviour, INotifiablePooledBehaviour
    {
        public T Spawn(Transform parent = null)
        {
            var spawnedInstance = SpawnInternal(parent);
            spawnedInstance.OnSpawned();
            return spawnedInstance;
        }
    }
}
