/*
 * Plays effects as Coroutines: bubble flashes and explosions by color, position and rotation
 * (explosions also take a delay), hinge drops and throws, power-up spawns and iron bubble
 * explosions.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using foundation;
    using UnityEngine;

    public interface IOverlayEffectsEngine :
        IBaseEngine
    {
        Coroutine FlashBubble(BubbleColor color, Vector2 position, Quaternion rotation);
        Coroutine ExplodeBubble(BubbleColor color, Vector2 position, Quaternion rotation, float delay);
        Coroutine DropHinge(Vector2 position);
        Coroutine SpawnPowerUp(Vector2 position);
        Coroutine ExplodeIronBubble(Vector2 position);
        Coroutine ThrowHinge(Vector2 origin, BubbleData target);
    }
}
