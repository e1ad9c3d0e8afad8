/*
 * Result of interpreting one cannon input: what the engine should do, plus an angle in degrees for
 * the aim and shoot kinds.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
    public struct CannonInputResult
    {
        public CannonInputResultType type;
        public float angle;

        /// <summary>
        /// The angle defaults to 0 for kinds that carry no angle, such as hiding the line or
        /// swapping bubbles.
        /// </summary>
        public CannonInputResult(CannonInputResultType type, float angle = 0)
        {
            this.type = type;
            this.angle = angle;
        }
    }
}
