/*
 * Plays a fire bomb's activation as a Coroutine and adds or removes a per-bubble burning effect;
 * adding also takes the burn's 2D origin.
 */
namespace alsanor.spiritbubbles.gameplay.FireBomb
{
    using foundation;
    using UnityEngine;

    public interface IFireBombPowerUpSubEngine : IBaseEngine
    {
        Coroutine PlayActivation(FireBombPowerUpData fireBombPowerUpData);

        void AddBurningEffectToBubble(FireBombBurningEffectData effectData, Vector2 burnOrigin);
        void RemoveBurningEffectFromBubble(FireBombBurningEffectData effectData);
    }
}
