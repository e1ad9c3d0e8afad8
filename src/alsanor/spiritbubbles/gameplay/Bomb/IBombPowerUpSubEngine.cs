/*
 * Plays a bomb power-up's pre-explosion and its explosion as separate Coroutines, both keyed by
 * the same BombPowerUpData.
 */
namespace alsanor.spiritbubbles.gameplay.Bomb
{
    using foundation;
    using UnityEngine;

    public interface IBombPowerUpSubEngine : IBaseEngine
    {
        Coroutine PlayPreExplosion(BombPowerUpData bombPowerUpData);
        Coroutine PlayExplosion(BombPowerUpData bombPowerUpData);
    }
}
