/*
 * Serializable 2D vector with double components that converts to and from Unity's float vectors.
 * Converting to Vector2 narrows each component to float. The implicit conversion from Vector3
 * drops z.
 */
namespace alsanor.spiritbubbles.city.config
{
    [System.Serializable]
    public struct Vec2
    {
        public double X;
        public double Y;

        public Vec2(double x, double y)
        {
            this.X = x;
            this.Y = y;
        }

        public Vec2(UnityEngine.Vector2 vector)
        {
            this.X = vector.x;
            this.Y = vector.y;
        }

        public UnityEngine.Vector2 ToVector2()
        {
            // The float casts can lose precision that the doubles held.
            return new UnityEngine.Vector2((float) X, (float) Y);
        }

        /// <summary>
        /// Gets the Distance between two Vectors
        /// </summary>
        /// <param name="value1">The first vector</param>
        /// <param name="value2">The second vector</param>
        /// <returns>The distance</returns>
        public static double Distance(Vec2 value1, Vec2 value2)
        {
            // Euclidean distance, e.g. from (0,0) to (3,4) gives sqrt(9 + 16) = 5.
            double v1 = value1.X - value2.X, v2 = value1.Y - value2.Y;
            return (double) System.Math.Sqrt((v1*v1) + (v2*v2));
        }

        /// <summary>
        /// Being implicit, this lets a Vector3 be passed wherever a Vec2 is expected, with no cast.
        /// </summary>
        public static implicit operator Vec2(UnityEngine.Vector3 v)
        {
            return new Vec2(v.x, v.y);
        }
    }
}
