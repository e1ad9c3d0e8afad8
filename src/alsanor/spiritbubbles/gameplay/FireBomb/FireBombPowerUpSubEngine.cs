/*
 * Drives the fire bomb's visuals. It plays the activation spin and attaches or removes pooled
 * burning effects on bubbles. Adding an effect spawns it from the pool under the bubble's
 * transform, links it to its data, and starts its particles. Removing an effect undoes those steps
 * in reverse: it stops the particles, moves the effect back under this engine, unlinks the data
 * and returns the effect to the pool. Callers can yield on the Coroutine returned by
 * PlayActivation to wait for the spin.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using DG.Tweening;

using alsanor.spiritbubbles.foundation;


namespace alsanor.spiritbubbles.gameplay.FireBomb
{
    public class FireBombPowerUpSubEngine : BaseEngine, IFireBombPowerUpSubEngine
    {
        public BurningEffectPool burningEffectPool;

        #region IFireBombPowerUpSubEngine implementation
        public Coroutine PlayActivation(FireBombPowerUpData fireBombPowerUpData)
        {
            return StartCoroutine(ActivationRoutine(fireBombPowerUpData));
        }

        public void AddBurningEffectToBubble(FireBombBurningEffectData effectData, Vector2 burnOrigin)
        {
            BubbleBehaviour bubbleBehaviour = GetBehaviourFromData<BubbleBehaviour>(effectData.bubbleData);
            var burningEffect = burningEffectPool.Spawn(bubbleBehaviour.transform);
            // The effect is spawned as a child of the bubble, so a zero local position centres it
            // on that bubble.
            burningEffect.transform.localPosition = Vector3.zero;
            AttachBehaviourToData<FireBombBurningEffectBehaviour, FireBombBurningEffectData>(effectData, burningEffect);
            burningEffect.Play();
        }

        public void RemoveBurningEffectFromBubble(FireBombBurningEffectData effectData)
        {
            var burningEffectBehaviour = GetBehaviourFromData<FireBombBurningEffectBehaviour>(effectData);
            burningEffectBehaviour.Stop();
            // Reparents before despawning, so the pooled instance no longer sits under the bubble
            // it was burning.
            burningEffectBehaviour.transform.SetParent(transform);
            DetachDataBehaviour<FireBombBurningEffectData, FireBombBurningEffectBehaviour>(effectData);
            burningEffectPool.Despawn(burningEffectBehaviour);
        }
        #endregion

        private static IEnumerator ActivationRoutine(FireBombPowerUpData fireBombPowerUpData)
        {
            // Takes the FireBombBehaviour view of the linked PowerUpBehaviour. That view is null
            // unless the pooled behaviour is a FireBombBehaviour.
            var powerUpBehaviour = GetBehaviourFromData<PowerUpBehaviour>(fireBombPowerUpData.PowerUpData).FireBombBehaviour;
            // One full turn around Z over 0.5 seconds; the routine ends when the tween completes.
            yield return powerUpBehaviour.transform.DOLocalRotate(new Vector3(0f, 0f, 360f), 0.5f).WaitForCompletion();
        }
    }
}
