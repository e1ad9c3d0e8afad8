/*
 * Drives one flammable in the scene. It swaps the lamp sprite and particles when lit or unlit,
 * sways continuously, and reports bubble collisions to its FireObjectiveEngine. Each lit-state
 * change widens and speeds up the sway, and DOTween eases it back to idle over five seconds.
 * Update turns the current speed and amplitude into a sine rotation. PlayAnimationAndDestroy
 * removes the collider and glow, fades the lamp, and waits for the effects to end before
 * destroying the object.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class FireObjectiveFlammableBehaviour : DataBehaviour<FireObjectiveFlammableData>
	{
		public Sprite spriteOn;
		public Sprite spriteOff;
		public SpriteRenderer lampSpriteRenderer;
		public ParticleSystem fireParticleSystem;
		public ParticleSystem explosionParticleSystem;
		public ParticleSystem glowParticleSystem;
		public Transform rotationContainer;
		public Collider2D collider2d;

		[HideInInspector] public FireObjectiveEngine engine;

		private float _currentProgress;

		private const float MAX_ANGLE_IDLE = 3;
		private const float SPEED_IDLE = 0.02f;

		private const float MAX_ANGLE_SWING = 20;
		private const float SPEED_SWING = 0.1f;

		private const float SWING_DURATION = 5f;

		private float _currentMaxAngle = MAX_ANGLE_IDLE;
		private float _currentSpeed = SPEED_IDLE;

		public void SetIsLit(bool isLit)
		{
			AddSwingImpact();

			if (isLit)
			{
				lampSpriteRenderer.sprite = spriteOn;
				fireParticleSystem.Play();
				explosionParticleSystem.Play();
			}
			else
			{
				lampSpriteRenderer.sprite = spriteOff;
				fireParticleSystem.Stop();
				explosionParticleSystem.Stop();
			}
		}

		public void PlayAnimationAndDestroy()
		{
			StartCoroutine(AnimatedDestroyRoutine());
		}
		
		private void AddSwingImpact()
		{
			_currentMaxAngle = MAX_ANGLE_SWING;
			_currentSpeed = SPEED_SWING;

			DOTween.To(()=> _currentMaxAngle, x=> _currentMaxAngle = x, MAX_ANGLE_IDLE, SWING_DURATION).SetId("Gameplay");
			DOTween.To(()=> _currentSpeed, x=> _currentSpeed = x, SPEED_IDLE, SWING_DURATION).SetId("Gameplay");
		}

		private void OnTriggerEnter2D(Collider2D otherCollider)
		{
			if (otherCollider.gameObject.CompareTag(Tags.BUBBLE))
			{
				BubbleBehaviour bubbleBehaviour = otherCollider.GetComponent<BubbleBehaviour>();

				engine.FlammableHitByBubble(this, bubbleBehaviour);
			}
		}
		
		private void Update()
		{
			// The phase advances by speed times timeScale each frame and wraps at 2π. At the idle
			// 0.02 per frame, one sway cycle takes about 314 frames; a time scale of 0 freezes it.
			_currentProgress = (_currentProgress + (_currentSpeed * Time.timeScale))%(Mathf.PI * 2);
			rotationContainer.transform.rotation = Quaternion.Euler(0, 0, Mathf.Sin(_currentProgress)* _currentMaxAngle);
		}
		
		private IEnumerator AnimatedDestroyRoutine()
		{
			// Removing the collider first stops further bubble hits from being reported while the
			// object fades.
			Destroy(collider2d);
			fireParticleSystem.Stop();
			explosionParticleSystem.Play();
			Destroy(glowParticleSystem);
			lampSpriteRenderer.DOFade(0.0f, 0.3f);

			// Waits until both particle systems have finished and the lamp is fully transparent.
			while (fireParticleSystem.IsAlive() || explosionParticleSystem.IsAlive() || lampSpriteRenderer.color.a > 0.0f)
			{
				yield return null;
			}

			DestroyGameObject();
		}
	}
}
