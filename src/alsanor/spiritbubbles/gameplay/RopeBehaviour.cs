/*
 * Builds a physical rope between two rigidbodies as a chain of instantiated link bodies joined by
 * distance joints, and rebuilds its mesh from their positions each frame. Connect creates the
 * links and joints. SetIsCulled freezes or wakes the inner links. PlayDisconnectAnimation removes
 * the joints and inner links, then hands off to the renderer's collapse animation. The two end
 * bodies are passed in and are never made kinematic or destroyed here.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.city;
using alsanor.spiritbubbles.foundation;
using strange.extensions.injector.api;

namespace alsanor.spiritbubbles.gameplay
{
    public class RopeBehaviour : DataBehaviour<RopeData>
    {
        /// <summary>
        /// Spacing in world units at which the curve is sampled; it decides how many link bodies a
        /// rope gets.
        /// </summary>
        public const float SEGMENT_LENGTH = 0.8f;

        [Header("Set in prefab")]
        public Rigidbody2D ropeLinkPrefab;

        public PhysicsRopeDescription physicsRopeDescription;
        public RopeMeshRenderer ropeMeshRenderer;

        private Rigidbody2D[] _links;
        private DistanceJoint2D[] _joints;

        private bool _isCulled;
        private bool _hasValidJoints;

        public void Connect(Rigidbody2D first, Rigidbody2D second, Vector3 middlePoint)
        {
            Vector3 firstBubblePosition = first.transform.position;
            Vector3 secondBubblePosition = second.transform.position;

            Vector2[] mainRopePoints =
            {
                firstBubblePosition,
                middlePoint,
                secondBubblePosition
            };
            // These weights put the middle point at the halfway parameter of the curve between the
            // two end positions.
            float[] mainRopePointsWeight = { 0f, 0.5f, 1f };

            var interpolator = new HermiteInterpolator(mainRopePoints, mainRopePointsWeight, 0.02f);
            List<Vector2> interpolatedPoints = interpolator.Interpolate(SEGMENT_LENGTH);

            int pointsCount = interpolatedPoints.Count;

            // Only the inner sampled points get new link instances. The first and last slots reuse
            // the two given bodies.
            _links = new Rigidbody2D[pointsCount];
            _links[0] = first;
            _links[pointsCount - 1] = second;

            for (int i = 1; i < pointsCount - 1; i++)
            {
                Rigidbody2D linkInstance = Instantiate(ropeLinkPrefab);
                linkInstance.transform.SetParent(transform);
                linkInstance.transform.position = interpolatedPoints[i];
                linkInstance.gameObject.SetActive(true);

                _links[i] = linkInstance;
            }

            //1st joint
            _joints = new DistanceJoint2D[pointsCount - 1];
            // The first joint sits on the first inner link and pulls toward the first body. With
            // maxDistanceOnly, a link may come closer than its starting distance but not move
            // farther; AutoAdjustDistance takes that distance from the current positions.
            Rigidbody2D leftBubbleLink = _links[1];
            DistanceJoint2D leftJoint = leftBubbleLink.gameObject.AddComponent<DistanceJoint2D>();
            leftJoint.anchor = Vector2.zero;
            leftJoint.connectedBody = first;
            leftJoint.maxDistanceOnly = true;
            leftJoint.AutoAdjustDistance();
            _joints[0] = leftJoint;

            //all the other joints
            for (int i = 1; i < pointsCount - 1; i++)
            {
                // Each inner link is joined to the next slot. The last inner link therefore joins
                // the second body, giving pointsCount - 1 joints in all.
                Rigidbody2D thisLink = _links[i];
                Rigidbody2D nextLink = _links[i + 1];

                DistanceJoint2D thisLinkJoint = thisLink.gameObject.AddComponent<DistanceJoint2D>();
                thisLinkJoint.anchor = Vector2.zero;
                thisLinkJoint.connectedBody = nextLink;
                thisLinkJoint.maxDistanceOnly = true;
                thisLinkJoint.AutoAdjustDistance();
                _joints[i] = thisLinkJoint;
            }

            physicsRopeDescription.SetPointRigidBodies(_links);

            // This allows LateUpdate to read link positions.
            _hasValidJoints = true;
        }

        public void SetIsCulled(bool isCulled)
        {
            foreach (DistanceJoint2D ropeJoint in _joints)
            {
                ropeJoint.enabled = !isCulled;
            }

            // Indices 0 and Length - 1 are skipped so the two end bodies keep their own physics
            // state.
            for (int i = 1; i < _links.Length - 1; i++)
            {
                Rigidbody2D link = _links[i];
                link.isKinematic = isCulled;
                if (isCulled)
                {
                    // Made kinematic and put to sleep, culled links stop simulating until they are
                    // woken.
                    link.Sleep();
                }
                else
                {
                    link.WakeUp();
                }
            }

            _isCulled = isCulled;
        }

        public Coroutine PlayDisconnectAnimation()
        {
            foreach (DistanceJoint2D ropeJoint in _joints)
            {
                Destroy(ropeJoint);
            }

            int count = _links.Length;
            for (int i = 1; i < count - 1; i++)
            {
                Rigidbody2D link = _links[i];
                Destroy(link.gameObject);
            }

            // Clearing this keeps LateUpdate from reading the links being destroyed. The mesh
            // keeps updating from the last copied points during the collapse.
            _hasValidJoints = false;

            return ropeMeshRenderer.CreateCollapseCoroutine();
        }

        //--------------------------------------
        // Private
        //--------------------------------------
        private void LateUpdate()
        {
            // A culled rope skips both the point copy and the mesh rebuild.
            if (_isCulled)
                return;

            if (_hasValidJoints)
            {
                physicsRopeDescription.UpdatePointsFromRigidBodies();
            }

            ropeMeshRenderer.UpdateMesh();
        }
    }
}
