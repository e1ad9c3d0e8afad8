/*
 * Flying icon whose particle system is stepped by hand with unscaled delta time, so the effect
 * keeps moving when time scale is zero. Disabling the icon stops the particles.
 */
using UnityEngine;

public class FlyingIconWithParticles : FlyingIcon
{
	public ParticleSystem particles;
	private bool _particlesActive;

	public void PlayParticles()
	{
		particles.Clear( true );
		particles.Play( true );
		_particlesActive = true;
	}
	private void Update()
	{
		if ( _particlesActive )
		{
			// restart is false, so each call moves the simulation on by one frame's real time
			// instead of starting it again.
			particles.Simulate( Time.unscaledDeltaTime , true , false );
		}
	}

	private void OnDisable()
	{
		if ( _particlesActive )
		{
			particles.Stop( true );
			_particlesActive = false;
		}
	}
}
