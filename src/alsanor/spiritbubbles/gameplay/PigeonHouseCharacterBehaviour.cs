/*
 * Runs the pigeon's Spine animations while it sits in or leaves a house, and turns the "throw"
 * animation event into a signal. PlayIdleAnimations starts a coroutine that keeps playing random
 * peek animations. PlayFly stops that coroutine before it switches to the fly set, and
 * PlayThrowAnimation interrupts with a one-shot. Start subscribes to the wrapper's event signal,
 * so pigeonThrowsHingeSignal fires at the frame where the throw animation raises its event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Signals;
using Spine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class PigeonHouseCharacterBehaviour : MonoBehaviour
    {
        private const string EVENT_THROW = "throw";

        private const string ANIM_PEEK_1 = "peek1";
        private const string ANIM_PEEK_2 = "peek2";
        private const string ANIM_THROW = "throwScrew";

        static readonly SpineCharacterAnimationSet ANIMSET_FLY = new SpineCharacterAnimationSet("flyStart", "flyLoop");
        static readonly SpineCharacterAnimationSet ANIMSET_HIDE = new SpineCharacterAnimationSet("hide");

        public SpineCharacterWrapper characterWrapper;
        public ParticleSystem hideParticleSystem;

        /// <summary>
        /// Dispatched when the throw animation reaches its "throw" event, so listeners can act at
        /// the moment of release and not when the animation starts.
        /// </summary>
        public Signal pigeonThrowsHingeSignal = new Signal();

        /// <summary>
        /// Holds the running idle coroutine so that it can be stopped. It is null when no idle loop
        /// runs.
        /// </summary>
        private Coroutine _idleRoutine;

        public void PlayIdleAnimations()
        {
            hideParticleSystem.Play(true);

            characterWrapper.SwitchToAnimationSet(ANIMSET_HIDE, false);

            // The old routine is stopped first so that two idle loops never fight over the
            // animations.
            StopIdleRoutine();
            _idleRoutine = StartCoroutine(IdleRoutine());
        }

        public void PlayFly()
        {
            StopIdleRoutine();
            characterWrapper.SwitchToAnimationSet(ANIMSET_FLY, false);

            AudioEngine.Instance.PlaySFX(Sounds.Gameplay.PIGEON_LEAVE_HOUSE, false, 0, 1f, 2f);
        }

        public void PlayThrowAnimation()
        {
            characterWrapper.InterruptWithOneShotAnimation(ANIM_THROW);
        }

        private void StopIdleRoutine()
        {
            if (_idleRoutine != null)
            {
                StopCoroutine(_idleRoutine);
                _idleRoutine = null;
            }
        }

        /// <summary>
        /// Waits 3 seconds, then loops for as long as it runs: it picks a random facing, plays one
        /// of two peek animations, waits for the one-shot to end, then pauses a random 3 to 10
        /// seconds.
        /// </summary>
        private IEnumerator IdleRoutine()
        {
            yield return new WaitForSeconds(3.0f);

            while (true)
            {
                // Multiplying x by -1 about half the time flips the pigeon's facing, whatever it
                // was before.
                transform.localScale = new Vector3(transform.localScale.x * (UnityEngine.Random.value > 0.5 ? -1 : 1), transform.localScale.y, transform.localScale.z);
                characterWrapper.InterruptWithOneShotAnimation(UnityEngine.Random.value > 0.5f ? ANIM_PEEK_1 : ANIM_PEEK_2);

                while (characterWrapper.IsAnimationSetInterrupted())
                {
                    yield return null;
                }

                float waitTime = UnityEngine.Random.Range(3.0f, 10.0f);
                yield return new WaitForSeconds(waitTime);

                // A throw one-shot may start during the pause, so the loop waits for it to finish
                // before it starts the next peek.
                while (characterWrapper.IsAnimationSetInterrupted())
                {
                    yield return null;
                }
            }
        }

        private void Start()
        {
            characterWrapper.characterAnimationEventSignal.AddListener(HandleCharacterAnimationEvent);
        }

        /// <summary>
        /// Only the "throw" event is handled. Any other event name only logs a warning.
        /// </summary>
        private void HandleCharacterAnimationEvent(Spine.Event e)
        {
            var eventName = e.Data.Name;

            switch (eventName)
            {
                case EVENT_THROW:
                    pigeonThrowsHingeSignal.Dispatch();
                    break;
                
                default:
                    Debug.LogWarning("Unhandled event in character animation.");
                    break;
            }
        }
    }
}
