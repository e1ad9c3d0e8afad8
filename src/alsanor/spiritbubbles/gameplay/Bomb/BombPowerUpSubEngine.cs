/*
 * Runs the bomb power-up animations as coroutines on this engine. Each method finds the
 * PowerUpBehaviour bound to the bomb's PowerUpData through GetBehaviourFromData and waits on its
 * BombBehaviour's own coroutine. Callers get a Coroutine they can yield on. PlayPreExplosion
 * should come before PlayExplosion, because BombBehaviour saves its scale in the first and
 * restores it in the second.
 */
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay.Bomb
{
  public class BombPowerUpSubEngine : BaseEngine, IBombPowerUpSubEngine
  {
    public Coroutine PlayPreExplosion(BombPowerUpData bombPowerUpData)
    {
      return StartCoroutine(PreExplosionRoutine(bombPowerUpData));
    }

    public Coroutine PlayExplosion(BombPowerUpData bombPowerUpData)
    {
      return StartCoroutine(ExplosionRoutine(bombPowerUpData));
    }

    private static IEnumerator PreExplosionRoutine(BombPowerUpData bombPowerUpData)
    {
      BombBehaviour bombBehaviour = GetBehaviourFromData<PowerUpBehaviour>(bombPowerUpData.PowerUpData).BombBehaviour;
      yield return bombBehaviour.PlayPreExplosion();
    }

    private static IEnumerator ExplosionRoutine(BombPowerUpData bombPowerUpData)
    {
      BombBehaviour bombBehaviour = GetBehaviourFromData<PowerUpBehaviour>(bombPowerUpData.PowerUpData).BombBehaviour;
      yield return bombBehaviour.PlayExplosion();
    }
  }
}
