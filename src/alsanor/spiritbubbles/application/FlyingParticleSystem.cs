/*
 * Flying icon with a particle system that PlayParticles clears and restarts, and that stops when
 * the object is disabled.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.application
{
    public class FlyingParticleSystem : FlyingIcon
    {
        public ParticleSystem particles;

        public void PlayParticles()
        {
            particles.Clear();
            particles.Play();
        }

        private void OnDisable()
        {
            particles.Stop();
        }
    }
}
