/*
 * Plays a bubble pop in the bubble's color and returns itself to its pool afterwards.
 * ShowDelayedExplosion tints the color-coded particles and the bubble sprite, then waits out the
 * delay. It then starts ShowExplosion as a separate coroutine on this object and ends, so anyone
 * yielding on it resumes after the delay, not after the pop. ShowExplosion plays one of three
 * particle systems picked at random and inflates the bubble, then shrinks it to zero. It waits
 * until the particles have died before calling CleanUp.
 */
using System.Collections;
using UnityEngine;

using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class BubbleExplosionEffectBehaviour : BaseOverlayEffectBehaviour
	{
		const float PopAnimationTime = 0.1f;

		public BubbleAppearanceBehaviour bubbleAppearance;

		public ParticleSystem strongExplosionParticles;
		public ParticleSystem mediumExplosionParticles;
		public ParticleSystem weakExplosionParticles;

		public ParticleSystem[] colorCodedParticleSystems;

		ParticleSystem[] _possibleParticleSystems;

		void Awake()
		{
			// Built once here so that ChooseParticleSystem can index it with 0 to 2.
			_possibleParticleSystems = new[] { strongExplosionParticles, mediumExplosionParticles, weakExplosionParticles };
		}

		public IEnumerator ShowDelayedExplosion(BubbleColor color, float delay)
		{
			var colorAsUnityColor = color.ToColor();
			for (int i = 0; i < colorCodedParticleSystems.Length; i++)
			{
				ParticleSystem colorCodedParticleSystem = colorCodedParticleSystems[i];
				colorCodedParticleSystem.startColor = colorAsUnityColor;
			}
			
			bubbleAppearance.Setup(color);

			float time = 0;
			// The delay is counted in scaled frame time, and a delay of 0 waits no frame at all.
			while (time < delay)
			{
				time += Time.deltaTime;

				yield return null;
			}

			StartCoroutine(ShowExplosion(colorAsUnityColor));
		}
		
		IEnumerator ShowExplosion(Color colorAsUnityColor)
		{
			ParticleSystem particleSystem = ChooseParticleSystem();
			particleSystem.Play(true);
			
			float time = 0;
			Vector3 initialScale = bubbleAppearance.transform.localScale;
			float inflatedScale = 1.5f;
			
			while (time < PopAnimationTime) {
				time += Time.deltaTime;
				// Over the first 0.1 s the scale grows from 1x to 1.5x the starting scale. Lerp
				// clamps t, so an overshooting last frame stops at 1.5.
				bubbleAppearance.transform.localScale = initialScale * Mathf.Lerp(1f, inflatedScale, time / PopAnimationTime);
				yield return null;
			}
			
			time = 0f;
			
			while (time < PopAnimationTime) {
				time += Time.deltaTime;
				// The second 0.1 s shrinks from 1.5x to zero of the same starting scale.
				bubbleAppearance.transform.localScale = initialScale * Mathf.Lerp(inflatedScale, 0f, time / PopAnimationTime);
				yield return null;
			}
			
			bubbleAppearance.transform.localScale = Vector3.zero;

			// IsAlive(true) includes child emitters, so the return to the pool waits for every one
			// of them.
			while (particleSystem.IsAlive(true))
			{
				yield return null;
			}
			
			particleSystem.Stop(true);
			CleanUp();
		}

		ParticleSystem ChooseParticleSystem()
		{
			// The int overload of Random.Range excludes the upper bound, giving 0, 1 or 2.
			int random = Random.Range(0,3);
			return _possibleParticleSystems[random];
		}
	}
}
