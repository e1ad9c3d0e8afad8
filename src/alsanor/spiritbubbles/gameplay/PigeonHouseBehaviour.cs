/*
 * Ties a pigeon house to up to five grid bubbles with physics joints and drives the rope visuals
 * for each tie. ConnectTo builds a grid of DistanceJoint2D components on the house rigidbody,
 * linking a house anchor to the bubble's rigidbody, and records them per position. DisconnectFrom
 * destroys the joints recorded for a position, plays sounds and hands the rope back to the house
 * so it can shake and fade. The dictionary is the only state shared between the two calls, so a
 * position must be connected before it can be disconnected.
 */
using System;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Alsanor.Signals;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class PigeonHouseBehaviour : DataBehaviour<PigeonHouseData>
    {
        public PigeonHouseVisualBehaviour visualBehaviour;
        public Rigidbody2D houseRigidbody;
        public Transform topLeftAnchor;
        public Transform topRightAnchor;
        public Transform bottomLeftAnchor;
        public Transform bottomRightAnchor;
        public Transform bottomAnchor;
        public Collider2D houseCollider;
        public Transform characterAnchor;

        /// <summary>
        /// Joints are keyed by bubble position so that DisconnectFrom can find and destroy the
        /// joints that ConnectTo made for that position.
        /// </summary>
        private readonly Dictionary<PigeonHouseBubblePosition, List<DistanceJoint2D>> _positionToJoints = 
            new Dictionary<PigeonHouseBubblePosition, List<DistanceJoint2D>>();

        /// <summary>
        /// Three house-side points times three bubble-side points gives nine joints per connection,
        /// which spreads the pull across the bubble instead of hanging it from one pivot.
        /// </summary>
        public void ConnectTo(PigeonHouseBubblePosition position, GridNodeBehaviour bubble)
        {
            List<DistanceJoint2D> joints = new List<DistanceJoint2D>();
            bool sideOfHouse = IsOnSideOfHouse(position);

            // Only Bottom counts as "side" here, so its offsets run along x; every other position
            // offsets along y. For TopLeft the bubble-side offsets are (0,-0.2) and (0,0.2), and
            // the house-side offsets are (0,-0.8) and (0,0.8).
            var box2Offset1 = new Vector3(!sideOfHouse ? 0f : -0.2f, !sideOfHouse ? -0.2f : 0f);
            var box2Offset2 = new Vector3(!sideOfHouse ? 0f : 0.2f, !sideOfHouse ? 0.2f : 0f);
            var box2Offset3 = new Vector3(!sideOfHouse ? 0f : -0.8f, !sideOfHouse ? -0.8f : 0f);
            var box2Offset4 = new Vector3(!sideOfHouse ? 0f : 0.8f, !sideOfHouse ? 0.8f : 0f);
            
            Transform anchor = GetAnchor(position);
            // These are world positions, the anchor plus or minus 0.8 on one axis, so they are
            // turned into house-local space when each joint is set up.
            var box1Offset1 = anchor.position + box2Offset3;
            var box1Offset2 = anchor.position + box2Offset4;
            
            Vector3[] anchorPositions =
            {
                anchor.position,
                box1Offset1,
                box1Offset2,
            };
            
            Vector3[] connectedAnchorPositions =
            {
                Vector3.zero,
                box2Offset1,
                box2Offset2,
            };

            foreach (var anchorPosition in anchorPositions)
            {
                foreach (var connectedAnchorPosition in connectedAnchorPositions)
                {
                    var distanceJoint2D = houseRigidbody.gameObject.AddComponent<DistanceJoint2D>();
                    joints.Add(distanceJoint2D);

                    // DistanceJoint2D.anchor is local to the body that owns the joint, so the
                    // world point is turned into the house rigidbody's space. connectedAnchor
                    // takes the offset as it is, in the bubble's local space.
                    distanceJoint2D.anchor = houseRigidbody.transform.InverseTransformPoint(anchorPosition);
                    distanceJoint2D.connectedAnchor = connectedAnchorPosition;

                    // Each rope length comes from the positions at the moment of connecting, so
                    // the joint holds the bubble near where it is now instead of pulling it to a
                    // fixed distance.
                    distanceJoint2D.distance =
                        (anchorPosition - bubble.transform.position + connectedAnchorPosition).magnitude;
                }
            }

            // The connected body, collision flag and rigid distance mode are set in a second pass,
            // once all nine joints exist.
            foreach (var distanceJoint2D in joints)
            {
                distanceJoint2D.enabled = true;
                distanceJoint2D.enableCollision = true;
                distanceJoint2D.connectedBody = bubble.rigidbody2DHere;
                distanceJoint2D.maxDistanceOnly = false;
            }

            // Dictionary.Add throws if this position already has an entry.
            _positionToJoints.Add(position, joints);

            visualBehaviour.SetRopeVisible(position, true);
            visualBehaviour.ParentRopeTo(position, bubble.transform);
        }

        public void DisconnectFrom(PigeonHouseBubblePosition position)
        {
            // The indexer throws KeyNotFoundException for a position that was never connected.
            // Unity's Destroy takes effect at the end of the frame, so the joints still act for
            // the rest of this frame.
            foreach (var join in _positionToJoints[position])
            {
                Destroy(join);
            }
            
            // Random.Range with int arguments excludes the upper bound, so the variation index
            // runs from 0 to VARIATIONS minus 1.
            AudioEngine.Instance.PlaySFX(Sounds.Gameplay.PIGEON_HOUSE_DESTROY_SUPPORT, false, UnityEngine.Random.Range(0, Sounds.Gameplay.PIGEON_HOUSE_DESTROY_SUPPORT_VARIATIONS), UnityEngine.Random.Range(0.7f, 1f), UnityEngine.Random.Range(0.7f, 1f));
            AudioEngine.Instance.PlaySFX(Sounds.Gameplay.PIGEON_DISAPPOINTED, false, UnityEngine.Random.Range(0, Sounds.Gameplay.PIGEON_DISAPPOINTED_VARIATIONS), UnityEngine.Random.Range(0.95f, 1.05f), 1f);

            // The rope is reparented from the bubble back to the house so it stays with the house
            // while it fades out.
            visualBehaviour.ParentRopeTo(position, transform);
            visualBehaviour.PlayShake();
            visualBehaviour.PlayFadeOutRope(position);
        }

        private static bool IsOnSideOfHouse(PigeonHouseBubblePosition position)
        {
            return position == PigeonHouseBubblePosition.Bottom;
        }

        private Transform GetAnchor(PigeonHouseBubblePosition position)
        {
            switch (position)
            {
                case PigeonHouseBubblePosition.TopLeft:
                    return topLeftAnchor;
                case PigeonHouseBubblePosition.TopRight:
                    return topRightAnchor;
                case PigeonHouseBubblePosition.BottomLeft:
                    return bottomLeftAnchor;
                case PigeonHouseBubblePosition.BottomRight:
                    return bottomRightAnchor;
                case PigeonHouseBubblePosition.Bottom:
                    return bottomAnchor;
                default:
                    // Any position value not listed falls back to the top-left anchor.
                    return topLeftAnchor;
            }
        }
    }
}
