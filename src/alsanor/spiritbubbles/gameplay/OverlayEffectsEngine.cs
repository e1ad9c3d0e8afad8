/*
 * Spawns pooled overlay effects as children of this engine and runs their animations as coroutines
 * on this engine. Each method returns the Coroutine so callers can yield on it. Each pool must
 * hold prefabs of the type its method casts to, or the cast throws InvalidCastException. The
 * effects return themselves to their pools when their routines end.
 */
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class OverlayEffectsEngine : BaseEngine, IOverlayEffectsEngine
	{
		[Header("Prefab pools")]
		public OverlayEffectsPool bubbleFlashPool;
		public OverlayEffectsPool bubbleExplosionPool;
		
		public OverlayEffectsPool droppingHingePool;
		public OverlayEffectsPool powerUpSpawnPool;
		public OverlayEffectsPool ironBubbleExplosionPool;
		public OverlayEffectsPool throwHingePool;

		public Coroutine FlashBubble(BubbleColor color, Vector2 position, Quaternion rotation)
		{
			// The effect is parented to this transform, then placed in world space.
			BubbleFlashEffectBehaviour effect = (BubbleFlashEffectBehaviour)bubbleFlashPool.Spawn(transform);
			effect.transform.position = position;
			effect.transform.rotation = rotation;
			
			// The routine runs on the engine rather than on the effect, so it does not stop when
			// the effect is reparented or hidden.
			return StartCoroutine(effect.PlayAnimation(color));
		}

		public Coroutine ExplodeBubble(BubbleColor color, Vector2 position, Quaternion rotation, float delay)
		{
			BubbleExplosionEffectBehaviour effect = (BubbleExplosionEffectBehaviour)bubbleExplosionPool.Spawn(transform);
			effect.transform.position = position;
			effect.transform.rotation = rotation;

			// This coroutine ends when the delay has elapsed and the pop starts, not when the pop
			// finishes.
			return StartCoroutine(effect.ShowDelayedExplosion(color, delay));
		}
		
		public Coroutine DropHinge(Vector2 position)
		{
			DroppingHingeEffectBehaviour effect = (DroppingHingeEffectBehaviour)droppingHingePool.Spawn(transform);
			effect.transform.position = position;

			return StartCoroutine(effect.ShowEffect());
		}

		public Coroutine SpawnPowerUp(Vector2 position)
		{
			SpawnPowerUpEffectBehaviour effect = (SpawnPowerUpEffectBehaviour)powerUpSpawnPool.Spawn(transform);
			effect.transform.position = position;

			return StartCoroutine(effect.ShowEffect());
		}

		public Coroutine ExplodeIronBubble(Vector2 position)
		{
			IronBubbleExplosionEffectBehaviour effect = (IronBubbleExplosionEffectBehaviour)ironBubbleExplosionPool.Spawn(transform);
			effect.transform.position = position;

			return StartCoroutine(effect.ShowEffect());
		}
		
		public Coroutine ThrowHinge(Vector2 origin, BubbleData target)
		{
			ThrowHingeEffectBehaviour effect = (ThrowHingeEffectBehaviour)throwHingePool.Spawn(transform);
			effect.transform.position = origin;

			// The bubble's behaviour is looked up from its data, and the effect reparents itself
			// onto that behaviour.
			return StartCoroutine(effect.ShowEffect(GetBehaviourFromData<BubbleBehaviour>(target)));
		}
	}
}
