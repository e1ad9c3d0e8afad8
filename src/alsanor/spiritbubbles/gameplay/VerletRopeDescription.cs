/*
 * Stores rope length and points. Both setters keep the caller's array reference, not a copy, so
 * Points follows VerletRope's later in-place writes.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
    public class VerletRopeDescription : BaseRopeDescription
    {
        public override float Length { get; protected set; }
        public override Vector2[] Points { get; protected set; }

		public void Setup(Vector2[] positions, float length)
		{
			Length = length;
	        Points = positions;
		}

		public void UpdatePositions(Vector2[] positions)
		{
	        Points = positions;
		}
    }
}
