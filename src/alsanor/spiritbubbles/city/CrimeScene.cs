/*
 * Sets a crime scene's sprite for its locked, normal or ready state, and turns the particles on
 * only when it is ready.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.city
{
	public class CrimeScene : MonoBehaviour
	{
		public enum State
		{
			Locked,
			Normal,
			Ready
		}

		public Sprite lockedSprite;
		public Sprite normalSprite;
		public Sprite readySprite;

		public SpriteRenderer crimeSceneRenderer;
		public ParticleSystem particles;

		public void Setup(State state)
		{
			switch (state)
			{
				case State.Locked:
				{
					crimeSceneRenderer.sprite = lockedSprite;
					particles.gameObject.SetActive(false);
				}
					break;
				case State.Normal:
				{
					crimeSceneRenderer.sprite = normalSprite;
					particles.gameObject.SetActive(false);
				}
					break;
				case State.Ready:
				{
					crimeSceneRenderer.sprite = readySprite;
					particles.gameObject.SetActive(true);
				}
					break;
				default:
					// Any other value only logs an error and leaves the sprite and particles
					// unchanged.
					SBDebug.LogError("Unexpected crime scene state: " + state);
					break;
			}
		}
	}
}
