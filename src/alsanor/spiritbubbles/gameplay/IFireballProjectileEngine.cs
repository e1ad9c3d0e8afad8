/*
 * Launches a fireball from a point at an angle; signals report contact with a grid node or lifting
 * balloon, an explosion position, and a payload-free exploded event.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using UnityEngine;
    using Alsanor.Signals;
    using foundation;

    public interface IFireballProjectileEngine : IBaseEngine
    {
        void LaunchFireball(Vector2 startPosition, float angle);

        Signal<Vector2> FireballIsExploding { get; }
        Signal FireballHasExploded { get; }
        Signal<GridNodeData> FireballTouchedGridNode { get; }
        Signal<LiftingBalloonData> FireballTouchedLiftingBalloon { get; }
    }
}
