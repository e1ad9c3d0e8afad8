/*
 * Value types for grid queries: a bubble with its neighboring grid nodes, a circle given by center
 * and radius, and the reasons grid nodes explode.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using System.Collections.Generic;
    using UnityEngine;

    public struct BubbleNeighborsVO
    {
        public BubbleData bubble;
        public List<GridNodeData> neighbors;
    }

    public struct CircularAreaVO
    {
        public Vector2 center;
        public float radius;
    }

    public enum GridNodesExplosionReason
    {
        FallingBubbleExpired,
        ShotBubbleRanOutOfLives,
        ShotToGrid,
        GridOrFallingToGrid,
        FireObjectiveRoomCleared,
        ObjectiveObstacleCleared,
        PowerUp,
        ShotToSpikes,
        GridOrFallingToSpikes,
        Boost,
        TurbineFire,
        /// <summary>
        /// These four names alias earlier members; for example, ShotBubbleInsideGrid equals
        /// ShotToGrid at 2. A switch can hold only one name per value, and ToString may print
        /// either name.
        /// </summary>
        ShotBubbleInsideGrid = ShotToGrid,
        FallingBubbleAfterGridCollision = GridOrFallingToGrid,
        SpikesBlockedCannon = ShotToSpikes,
        SpikesBlockedGrid = GridOrFallingToSpikes
    }
}
