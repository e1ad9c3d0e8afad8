/*
 * Describes a rope as a polyline of 2D points copied from its link rigidbodies, plus a length.
 * Until rigidbodies are supplied, it holds two points at the origin and zero length.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
    public class PhysicsRopeDescription : BaseRopeDescription
    {
        private Rigidbody2D[] _pointRigidBodies;

        //--------------------------------------
        // Properties
        //--------------------------------------
        public sealed override float Length { get; protected set; }
        public sealed override Vector2[] Points { get; protected set; }

        //--------------------------------------
        // Constructors
        //--------------------------------------
        public PhysicsRopeDescription()
        {
            Points = new Vector2[2] { Vector2.zero, Vector2.zero };
            Length = 0f;
        }

        public void SetPointRigidBodies(Rigidbody2D[] links)
        {
            _pointRigidBodies = links;
            Points = new Vector2[_pointRigidBodies.Length];

            // Length is summed once from the starting point spacing and is not changed by later
            // point updates. For example, points (0,0), (3,4) and (3,5) give 5 + 1 = 6.
            UpdatePointsFromRigidBodies();
            Length = 0f;
            for(int i = 1; i < Points.Length; i++)
            {
                Length += (Points[i - 1] - Points[i]).magnitude;
            }
        }

        /// <summary>
        /// Recalculates rope points
        /// </summary>
        public void UpdatePointsFromRigidBodies()
        {
            // SetPointRigidBodies must run first, because it sizes Points to match the rigidbody
            // array this loop walks.
            for (int i = 0; i < _pointRigidBodies.Length; i++)
            {
                Points[i] = _pointRigidBodies[i].transform.position;
            }
        }
    }
}
