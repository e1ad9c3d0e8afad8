/*
 * Base pool for Unity components of type T. Spawning takes an instance from DequeueOrSpawnInstance
 * and parents it under the given transform, or under the pool's own. Despawn hides an instance and
 * returns it to the free list. That list is created in Awake, so Despawn relies on Awake having
 * run.
 */
using System.Collections.Generic;
using UnityEngine;

namespace alsanor.spiritbubbles.foundation
{
    public abstract partial class BaseBehaviourPool<T> : MonoBehaviour where T : MonoBehaviour
    {
        public int preloadNumberOfInstances;
        /// <summary>
        /// Initial capacity of the free list; it does not limit how many instances can exist.
        /// </summary>
        public int defaultSize = 1024;
        public T prefab;

        private List<T> _pool;
        private int _totalNumberOfInstancesCreated = 0;

        protected BaseBehaviourPool()
        {
        }

        private void Awake()
        {
            _pool = new List<T>(defaultSize);
        }

        private void Start()
        {
            // Preloading runs in Start, after Awake has created the list.
            PreloadInstances();
        }

        protected T SpawnInternal(Transform parent)
        {
            if (parent == null)
            {
                // A null parent falls back to the pool's own transform.
                parent = transform;
            }

            var spawnedInstance = DequeueOrSpawnInstance();
            spawnedInstance.transform.SetParent(parent);

            return spawnedInstance;
        }

        public void Despawn(T target)
        {
            // The instance is deactivated but kept as it is; nothing checks for duplicates, so
            // despawning the same instance twice lists it twice.
            target.gameObject.SetActive(false);
            _pool.Add(target);
        }
    }
}
