/*
 * Supplies the collectible and golden hinge sprites, the objective target's screen position, and a
 * world-to-screen point conversion.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using UnityEngine;
    using foundation;

    public interface IScrollingOverlayEffectsEngine : IBaseEngine
    {
        Sprite GetObjectiveCollectibleSprite();
        Sprite GetGoldenHingeSprite();

        Vector2 GetObjectiveTargetScreenPosition();

        Vector2 WorldToScreenPoint(Vector3 position);
    }
}
