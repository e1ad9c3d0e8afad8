/*
 * Pooled fire bomb power-up behaviour. It holds an appearance object and has no state to reset on
 * spawn.
 */
using UnityEngine;

using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
    public class FireBombBehaviour : PowerUpBehaviour
    {
        public GameObject appearance;

        #region Implementation of BehaviourPoolMemberBehaviour
        protected override void OnSpawnedFromPool()
        {
        }
        #endregion
    }
}
