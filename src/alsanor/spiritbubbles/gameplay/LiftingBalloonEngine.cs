/*
 * Creates and destroys the scene objects behind lifting balloon data. CreateBalloon spawns a
 * behaviour from the pool, binds it to the data, applies the force and transform config, resets it
 * and ties it to the rigidbody of the data's connectedGridNode, which must already be set.
 * DestroyBalloon unbinds and disconnects the behaviour, then leaves its pop animation to return it
 * to the pool.
 */
using Alsanor.Signals;
using UnityEngine;
using alsanor.spiritbubbles.gameplay.config;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class LiftingBalloonEngine : BaseEngine, ILiftingBalloonEngine
	{
		public LiftingBalloonPool liftingBalloonPool;

		public LiftingBalloonEngine()
		{
			RequestDestroyBalloonSignal = new Signal<LiftingBalloonData>();
		}

		public void CreateBalloon(CreateBalloonVO balloon)
		{
			var behaviour = liftingBalloonPool.Spawn(transform);
			var bubbleData = balloon.balloonData.connectedGridNode;

			AttachBehaviourToData<LiftingBalloonBehaviour, LiftingBalloonData>(balloon.balloonData, behaviour);
			behaviour.force = balloon.force;

			balloon.transform.ApplyTo(behaviour.transform);
			behaviour.Setup();
			behaviour.ConnectTo(GetBehaviourFromData<GridNodeBehaviour>(bubbleData).rigidbody2DHere);
		}

		public void DestroyBalloon(LiftingBalloonData balloon)
		{
			var behaviour = DetachDataBehaviour<LiftingBalloonData, LiftingBalloonBehaviour>(balloon);
			behaviour.Disconnect();

			behaviour.PlayDestroyAnimationAndRemoveFromPool(liftingBalloonPool);
		}

		#region  Signals

		public Signal<LiftingBalloonData> RequestDestroyBalloonSignal { get; private set; }

		#endregion

		public struct CreateBalloonVO
		{
			public LiftingBalloonData balloonData;
			public config.TransformConfig transform;
			public float force;
		}
	}
}
