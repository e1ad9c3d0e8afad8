/*
 * Covers bubble physics on top of IBaseEngine. It creates grid bubbles from GridBubbleVO, shoots
 * one at an angle from a start position, snaps, removes and drops bubbles singly or in lists,
 * applies forces, and reads back position, rotation and velocity. Four signals report a bubble
 * meeting another bubble, a LiftingBalloonData or an obstacle. Because ShotBubbleObstacleType
 * aliases Iron to Metal and Static to Generic, listeners see only two distinct obstacle values.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using System.Collections.Generic;
    using Alsanor.Signals;
    using UnityEngine;
    using foundation;

    public interface IBubblesEngine :
        IBaseEngine
    {
        Signal<BubbleData, BubbleData> BubbleBubblePreCollidesSignal { get; }
        Signal<BubbleData, BubbleData> BubbleBubbleCollidesSignal { get; }
        Signal<BubbleData, LiftingBalloonData> BubbleLiftingBalloonCollisionSignal { get; }
        Signal<BubbleData, ShotBubbleObstacleType> BubbleObstacleCollidesSignal { get; }

        void CreateBubble(BubblesEngine.GridBubbleVO gridBubble);
        void UpdateBubblePhysicsConfiguration(BubbleData bubble);
        void SnapBubble(BubbleData collidingBubble, BubbleData targetBubble);
        void RemoveBubbles(List<BubbleData> bubbles);
        void RemoveBubble(BubbleData bubbleData);
        void DropBubbles(List<BubbleData> droppingBubbles);
        void DropBubble(BubbleData droppingBubble);
        void ShootBubble(BubbleData bubble, float angle, Vector3 startPosition);

        Vector2 GetBubblePosition(BubbleData bubble);
        Quaternion GetBubbleRotation(BubbleData bubble);
        Vector2 GetBubbleVelocity(BubbleData bubble);

        void MakeBubbleCollisionDiscrete(BubbleData bubble);

        /// <summary>
        /// The direction is a PowerUpSpawningDirection, so None, TopLeft or TopRight.
        /// </summary>
        bool CheckFreeSpace(BubbleData bubble, PowerUpSpawningDirection direction);

        void MakeBubbleFallThrough(BubbleData bubbleData);
        void ApplyForceToBubble(BubbleData bubbleData, Vector2 force);

        void AttachFireToBubble(BubbleData bubbleData);
    }
}
