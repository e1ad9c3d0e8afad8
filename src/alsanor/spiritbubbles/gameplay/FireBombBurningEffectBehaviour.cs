/*
 * View for one fire bomb burning effect, bound to its data. Play and Stop only start and stop the
 * fire particle system.
 */
using UnityEngine;

using DG.Tweening;

using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class FireBombBurningEffectBehaviour : DataBehaviour<FireBombBurningEffectData>
    {
        public ParticleSystem fireParticleSystem;

        
        public void Play()
        {
            fireParticleSystem.Play();
        }

        public void Stop()
        {
            fireParticleSystem.Stop();
        }
    }
}
