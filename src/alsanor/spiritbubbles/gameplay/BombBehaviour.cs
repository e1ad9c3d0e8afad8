/*
 * Shows a bomb's visuals. Before exploding, its appearance grows to 2.5 times its scale over 0.2
 * seconds with an ease-in. When it explodes, it plays a sound, hides the appearance and runs the
 * particle system until it dies, then restores the scale saved before growing.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
  public class BombBehaviour : PowerUpBehaviour
  {
    private const float EXPLOSION_DELAY = 0.2f;
    private const float BOMB_SCALE = 2.5f;

    public ParticleSystem explosionParticleSystem;
    public GameObject appearance;

    private Vector3 _originalScale;

    public Coroutine PlayPreExplosion()
    {
      return StartCoroutine(PreExplosionRoutine());
    }

    public Coroutine PlayExplosion()
    {
      return StartCoroutine(ExplosionRoutine());
    }

    /// <summary>
    /// Shows the appearance again, since ExplosionRoutine hides it and the object is reused from
    /// the pool.
    /// </summary>
    protected override void OnSpawnedFromPool()
    {
      appearance.SetActive(true);
    }

    private IEnumerator PreExplosionRoutine()
    {
      // Saved so that ExplosionRoutine can undo the 2.5 times growth once the particles are done.
      _originalScale = appearance.transform.localScale;
      yield return appearance.transform.DOScale(appearance.transform.localScale * BOMB_SCALE, EXPLOSION_DELAY)
                      .SetEase(Ease.InSine)
                      .SetId("Gameplay")
                      .SetAutoKill()
                      .WaitForCompletion();
    }

    private IEnumerator ExplosionRoutine()
    {
      AudioEngine.Instance.PlaySFX(Sounds.Gameplay.DYNAMITE_EXPLOSION);
      
      appearance.SetActive(false);
      explosionParticleSystem.Play();

      // Polls once per frame until the particle system is no longer alive, so a caller yielding on
      // PlayExplosion resumes only after the effect ends.
      while (explosionParticleSystem.IsAlive())
      {
        yield return null;
      }

      appearance.transform.localScale = _originalScale;
    }
  }
}
