/*
 * Creates and removes hinge views. Each view is spawned from the pool that matches its hinge type,
 * placed on its bubble, connected, and attached to its data. Destruction disconnects the view and
 * returns it to the same type's pool. Helicopter hinges also get a height ceiling based on the
 * level height.
 */
using System.Collections.Generic;
using alsanor.spiritbubbles.foundation;
using UnityEngine;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
	public class HingesEngine : BaseEngine, IHingesEngine
	{
		public HingesPool hingesPool;
		public HingesPool goldenHingesPool;
		public HingesPool helicopterHingePool;
		public HingesPool goldenHelicopterHingePool;

		private float _levelHeight;
		private readonly float _levelHeightTopOffset = 1.5f;

		void IHingesEngine.Create(HingeData hinge)
		{
			HingesPool hingePool = PoolForHingeType(hinge.hingeType);

			BaseHingeBehaviour hingeBehaviour = hingePool.Spawn(transform);
			BubbleBehaviour connectedBubbleBehaviour = GetBehaviourFromData<BubbleBehaviour>(hinge.connectedBubble);

			// The hinge is moved to the bubble before connecting, so the joints built in
			// ConnectBubble anchor at the bubble's centre.
			hingeBehaviour.transform.position = connectedBubbleBehaviour.transform.position;

			hingeBehaviour.ConnectBubble(connectedBubbleBehaviour);

			AttachBehaviourToData<BaseHingeBehaviour, HingeData>(hinge, hingeBehaviour);

			if (hinge.hingeType == HingeType.Helicopter || hinge.hingeType == HingeType.GoldenHelicopter)
			{
				HelicopterHingeBehaviour helicopterHingeBehaviour = hingeBehaviour as HelicopterHingeBehaviour;

				if (helicopterHingeBehaviour != null)
				{
					// The ceiling is the level height minus 1.5, so a level height of 20 caps the
					// rotor at 18.5. Only hinges created after SetLevelHeight get the new value.
					helicopterHingeBehaviour.SetLevelHeight(_levelHeight - _levelHeightTopOffset);
				}
			}
		}

		void IHingesEngine.Destroy(List<HingeData> hinges)
		{
			for (int i = 0; i < hinges.Count; i++)
			{
				DestroyHinge(hinges[i]);
			}
		}
		
		void IHingesEngine.Destroy(HingeData hinge)
		{
			DestroyHinge(hinge);
		}

		public Vector2 GetHingePosition(HingeData hingeData)
		{
			BaseHingeBehaviour behaviour = GetBehaviourFromData<BaseHingeBehaviour>(hingeData);
			return behaviour.transform.position;
		}

		public void SetLevelHeight(float levelHeight)
		{
			_levelHeight = levelHeight;
		}

		/// <summary>
		/// Any type without a pool, including None, throws.
		/// </summary>
		private HingesPool PoolForHingeType(HingeType hingeType)
		{
			HingesPool pool = null;

			switch (hingeType)
			{
				case HingeType.Normal:
					pool = hingesPool;
					break;
				case HingeType.Golden:
					pool = goldenHingesPool;
					break;
				case HingeType.Helicopter:
					pool = helicopterHingePool;
					break;
				case HingeType.GoldenHelicopter:
					pool = goldenHelicopterHingePool;
					break;
				default:
					throw new UnityException("Unsupported hinge type: " + hingeType);
			}

			return pool;
		}

		private void DestroyHinge(HingeData hinge)
		{
			BaseHingeBehaviour hingeBehaviour = GetBehaviourFromData<BaseHingeBehaviour>(hinge);
			hingeBehaviour.Disconnect();

			// The pool is chosen again from hingeType, so the type must not change between Create
			// and Destroy, or the view goes back to the wrong pool.
			HingesPool pool = PoolForHingeType(hinge.hingeType);
			pool.Despawn(hingeBehaviour);
		}
	}
}
