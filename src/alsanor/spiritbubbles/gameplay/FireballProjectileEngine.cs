/*
 * Flies one reused fireball object and turns its contacts into gameplay signals. A launch first
 * tells 2D physics to ignore collisions between the fireball and every grid node and hinge
 * collider that exists at that moment. It then runs a coroutine that activates the fireball at the
 * start point, waits for the fireball's own launch routine, deactivates it and dispatches
 * FireballHasExploded. Trigger contacts and the fireball's explosion signal are wired up once, in
 * Awake.
 */
using System.Collections;
using UnityEngine;
using Alsanor.Signals;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class FireballProjectileEngine : BaseEngine, IBaseEngine, IFireballProjectileEngine
	{
		public FireballBehaviour fireballBehaviour;

		public FireballProjectileEngine() : base()
		{
			FireballIsExploding = new Signal<Vector2>();
			FireballHasExploded = new Signal();
			FireballTouchedGridNode = new Signal<GridNodeData>();
			FireballTouchedLiftingBalloon = new Signal<LiftingBalloonData>();
		}

		public void LaunchFireball(Vector2 startPosition, float angle)
		{
			// FindObjectsOfType scans the scene on each launch, so only objects that exist at call
			// time are covered.
			GridNodeBehaviour[] gridNodeBehaviours = FindObjectsOfType<GridNodeBehaviour>();
			foreach (GridNodeBehaviour gridNodeBehaviour in gridNodeBehaviours)
			{
				Physics2D.IgnoreCollision(fireballBehaviour.GetComponent<Collider2D>(), gridNodeBehaviour.GetComponent<Collider2D>(), true);
			}

			HingeBehaviour[] hingeBehaviours = FindObjectsOfType<HingeBehaviour>();
			foreach (HingeBehaviour hingeBehaviour in hingeBehaviours)
			{
				Physics2D.IgnoreCollision(fireballBehaviour.GetComponent<Collider2D>(), hingeBehaviour.GetComponent<Collider2D>(), true);
			}

			StartCoroutine(FireballRoutine(startPosition, angle));
		}

		public Signal<Vector2> FireballIsExploding { get; private set; }

		public Signal FireballHasExploded { get; private set; }

		public Signal<GridNodeData> FireballTouchedGridNode { get; private set; }

		public Signal<LiftingBalloonData> FireballTouchedLiftingBalloon { get; private set; }

		void Awake()
		{
			fireballBehaviour.colliderEventsReporter.triggerEnterSignal.AddListener(HandleFireballTriggerEnter);
			fireballBehaviour.fireballExplosionSignal.AddListener(HandleFireballExplosion);
		}

		private IEnumerator FireballRoutine(Vector2 startPosition, float angle)
		{
			fireballBehaviour.gameObject.SetActive(true);
			fireballBehaviour.transform.position = startPosition;
			// Yielding on the fireball's routine suspends here until it ends; the deactivation and
			// the signal below run only after that.
			yield return fireballBehaviour.Launch(angle);
			fireballBehaviour.gameObject.SetActive(false);
			FireballHasExploded.Dispatch();
		}

		private void HandleFireballTriggerEnter(Collider2D collider2d)
		{
			GameObject otherGameObject = collider2d.gameObject;

			// Contacts with inactive objects are ignored.
			if (otherGameObject.activeSelf)
			{
				if (TagsHelper.IsConnectableToGrid(otherGameObject.tag))
				{
					GridNodeBehaviour gridNodeBehaviour = otherGameObject.GetComponent<GridNodeBehaviour>();
					GridNodeData gridNodeData = gridNodeBehaviour.data;
					FireballTouchedGridNode.Dispatch(gridNodeData);
				}
				else if (otherGameObject.CompareTag(Tags.LIFTING_BALLOON))
				{
					LiftingBalloonColliderBehaviour liftingBalloonColliderBehaviour = otherGameObject.GetComponent<LiftingBalloonColliderBehaviour>();
					// An object with the lifting-balloon tag but without this component dispatches
					// nothing.
					if (liftingBalloonColliderBehaviour)
					{
						LiftingBalloonBehaviour liftingBalloonBehaviour = liftingBalloonColliderBehaviour.liftingBalloon;
						FireballTouchedLiftingBalloon.Dispatch(liftingBalloonBehaviour.data);
					}
				}
			}
		}

		private void HandleFireballExplosion()
		{
			// Sends the fireball's position at the moment of the explosion, as a 2D point.
			FireballIsExploding.Dispatch(fireballBehaviour.transform.position);
		}
	}
}
