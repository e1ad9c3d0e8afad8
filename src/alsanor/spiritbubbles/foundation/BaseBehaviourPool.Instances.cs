/*
 * Creates, preloads and reuses instances of prefab, parented under this pool's transform. The
 * running count of created instances drives preloading and also numbers the instance names.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.foundation
{
    public abstract partial class BaseBehaviourPool<T>
    {
        protected void PreloadInstances()
        {
            // The loop compares the count of every instance ever created, not the number in the
            // pool. Preloading therefore stops once that total is reached, even if instances are
            // in use.
            while (_totalNumberOfInstancesCreated < preloadNumberOfInstances)
            {
                Despawn(CreateInstance());
            }
        }

        protected T DequeueOrSpawnInstance()
        {
            T instance = null;
            while (instance == null && _pool.Count > 0)
            {
                // an instance destroyed while pooled (e.g. with its parent) is skipped
                instance = _pool[_pool.Count - 1];
                _pool.RemoveAt(_pool.Count - 1);
            }

            // An empty pool, or one holding only destroyed entries, produces a fresh instance. For
            // example, with preloadNumberOfInstances 3 and all three in use, the next call makes
            // instance 3.
            if (instance == null)
            {
                instance = CreateInstance();
            }

            instance.gameObject.SetActive(true);
            return instance;
        }

        private T CreateInstance()
        {
            T instance = Instantiate(prefab, transform);
            instance.name = prefab.name + " " + _totalNumberOfInstancesCreated;
            _totalNumberOfInstancesCreated++;
            return instance;
        }
    }
}
