/*
 * Creates and destroys the behaviours for rope data. CreateRope spawns a pooled behaviour,
 * attaches it to the data and connects the rigidbodies of the first two connected nodes through a
 * configured middle point. It leaves the new rope culled. UncullRope turns its physics on.
 * DestroyRope detaches the behaviour, waits for its disconnect animation and returns it to the
 * pool.
 */
using System.Collections.Generic;
using UnityEngine;
using alsanor.spiritbubbles.foundation;
using strange.extensions.injector.api;
using System.Collections;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
    public class RopesEngine : BaseEngine, IRopesEngine
    {
        public RopePool ropePool;

        public void CreateRope(RopeConfig ropeConfig, RopeData ropeData)
        {
            RopeBehaviour ropeBehaviour = ropePool.Spawn(transform);

            GridNodeData firstNodeData = ropeData.connectedGridNodes[0];
            GridNodeData secondNodeData = ropeData.connectedGridNodes[1];

            Rigidbody2D first = GetBehaviourFromData<GridNodeBehaviour>(firstNodeData).rigidbody2DHere;
            Rigidbody2D second = GetBehaviourFromData<GridNodeBehaviour>(secondNodeData).rigidbody2DHere;
            // The configured position is relative to this engine, so it is offset by the engine's
            // transform.
            Vector3 middlePoint = transform.position + ropeConfig.transform.pos.ToVector3();

            AttachBehaviourToData<RopeBehaviour, RopeData>(ropeData, ropeBehaviour);
            ropeConfig.transform.ApplyTo(ropeBehaviour.transform);
            ropeBehaviour.Connect(first, second, middlePoint);

            // A zero-size box at the middle point is grown to include both ends. Its lowest y is
            // stored as the rope's initial culling position.
            Bounds bounds = new Bounds(middlePoint, Vector3.zero);
            bounds.Encapsulate(first.transform.position);
            bounds.Encapsulate(second.transform.position);

            ropeData.physicsCullingInfo.initialYPos = bounds.min.y;
            // New ropes start with disabled joints and kinematic inner links until UncullRope is
            // called.
            ropeBehaviour.SetIsCulled(true);
        }

        public void DestroyRope(RopeData rope)
        {
            StartCoroutine(DestroyRopeRoutine(rope));
        }

        public void UncullRope(RopeData ropeData)
        {
            RopeBehaviour ropeBehaviour = GetBehaviourFromData<RopeBehaviour>(ropeData);
            ropeBehaviour.SetIsCulled(false);
        }

        //--------------------------------------
        // Private
        //--------------------------------------
        private IEnumerator DestroyRopeRoutine(RopeData rope)
        {
           // The data is detached before the animation, so it no longer refers to this behaviour
           // while the collapse plays.
           RopeBehaviour ropeBehaviour = DetachDataBehaviour<RopeData, RopeBehaviour>(rope);
            yield return ropeBehaviour.PlayDisconnectAnimation();
            ropePool.Despawn(ropeBehaviour);
        }
    }
}
