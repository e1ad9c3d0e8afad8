/*
 * Plays the power-up spawn particles, including child systems, and returns to the pool once they
 * finish.
 */
using System.Collections;
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
	public class SpawnPowerUpEffectBehaviour : BaseOverlayEffectBehaviour
	{
		public ParticleSystem effectParticleSystem;
		
		public IEnumerator ShowEffect()
		{
			effectParticleSystem.Play(true);
			
			yield return new WaitForParticleSystem(effectParticleSystem, true);
			
			CleanUp();
		}
	}
}
