/*
 * Pooled lifting balloon that pushes its rigidbody up with force on each physics step, applied
 * half a unit above its centre in local space. ConnectTo hangs it from another rigidbody with a
 * distance joint and shows a rope at 90% of the joint length; Disconnect hides the rope and
 * removes the joint. The destroy routine disables both colliders, tweens the pop, hides the
 * sprite, waits for the explosion particles and then despawns into the given pool. Setup restores
 * the colour and colliders for reuse.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class LiftingBalloonBehaviour : DataBehaviour<LiftingBalloonData>
	{
		private const float OFFSET_FROM_CENTER = 0.5f;

		[Header("Set in prefab")]
		public Rigidbody2D rigidbody2DHere;
		public VerletRope rope;
		public ParticleSystem explosionParticleSystem;
		public SpriteRenderer balloonSprite;
		public Collider2D collider2d;
		public Collider2D trigger;

		private DistanceJoint2D _joint;
		public float force = 25f;

		public void Setup()
		{
			balloonSprite.color = Color.white;
			collider2d.enabled = true;
			trigger.enabled = true;
		}

		public void ConnectTo(Rigidbody2D rigidBody)
		{
			_joint = gameObject.AddComponent<DistanceJoint2D>();
			_joint.anchor = Vector2.down * OFFSET_FROM_CENTER;
			_joint.connectedBody = rigidBody;
			// With maxDistanceOnly, the balloon can move closer to the body but never farther than
			// the joint distance.
			_joint.maxDistanceOnly = true;
			_joint.AutoAdjustDistance();

			rope.origin = rigidBody;
			rope.targetOffset = Vector2.down * OFFSET_FROM_CENTER;
			rope.length = _joint.distance * (0.9f);
			rope.gameObject.SetActive(true);
		}

		public void Disconnect()
		{
			rope.gameObject.SetActive(false);
			Destroy(_joint);
		}

		public void PlayDestroyAnimationAndRemoveFromPool(LiftingBalloonPool liftingBalloonPool)
		{
			StartCoroutine(DestroyRoutine(liftingBalloonPool));
		}

		private void FixedUpdate()
		{
			var forwardVector = Vector2.up * OFFSET_FROM_CENTER;
			var forcePosition = (Vector2)transform.TransformPoint(forwardVector);
			rigidbody2DHere.AddForceAtPosition(Vector2.up * force, forcePosition, ForceMode2D.Force);
		}

		private IEnumerator DestroyRoutine(LiftingBalloonPool liftingBalloonPool)
		{
			collider2d.enabled = false;
			trigger.enabled = false;
			yield return DOTween.Sequence()
			.Insert(0f, transform.DOScale(1.5f, 0.1f).SetEase(Ease.OutSine))
			.Insert(0f, balloonSprite.DOColor(new Color(1f, 1f, 0f), 0.1f))
			.SetId("Gameplay").SetAutoKill(true)
			.SetRecyclable(true)
			.WaitForCompletion();

			balloonSprite.color = Color.clear;
			explosionParticleSystem.Play(true);

			yield return new WaitForParticleSystem(explosionParticleSystem, true);

			liftingBalloonPool.Despawn(this);
		}
	}
}
