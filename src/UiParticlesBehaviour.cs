/*
 * Steps the particle system each frame by unscaled frame time, so it keeps animating whatever
 * Time.timeScale is.
 */
using UnityEngine;
using alsanor.spiritbubbles.foundation;

public class UiParticlesBehaviour : MonoBehaviour
{
    public ParticleSystem particles;

    void Update()
    {
        if (!particles.isStopped)
        {
            particles.Simulate(Time.unscaledDeltaTime, true, false);
        }
    }
}
