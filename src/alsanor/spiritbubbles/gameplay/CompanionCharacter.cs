/*
 * Drives a Spine-animated companion figure. It parents a supplied character wrapper under its
 * container, then plays looping animation sets or one-shot animations on request. A coroutine
 * started at setup now and then interrupts the idle loop with one of two idle one-shots. It waits
 * whenever the wrapper is interrupted or is showing another set. A ducking flag switches between
 * the protect set and the idle set. Play requests do nothing until a wrapper has been supplied.
 */
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class CompanionCharacter : MonoBehaviour
    {
        public Transform characterContainer;

        //---- ANIMATIONS
        private const string ANIM_POWER_UP = "power_up";
        private const string ANIM_CHEER = "celebrate_in_game";
        private const string ANIM_IDLE_01 = "idle_01";
        private const string ANIM_IDLE_02 = "idle_02";

        /// <summary>
        /// The idle routine compares the wrapper's current set against this field to tell when the
        /// figure is back in its idle loop.
        /// </summary>
        private readonly SpineCharacterAnimationSet ANIMSET_IDLE = new SpineCharacterAnimationSet(
            loopAnimationName: "idle_main_loop");
        private readonly SpineCharacterAnimationSet ANIMSET_WIN = new SpineCharacterAnimationSet(
            entryAnimationName: "celebrate_end_of_game_in",
            loopAnimationName: "celebrate_end_of_game_loop");
        private readonly SpineCharacterAnimationSet ANIMSET_LOSE = new SpineCharacterAnimationSet(
            entryAnimationName: "sad_end_of_game");
        private readonly SpineCharacterAnimationSet ANIMSET_PROTECT = new SpineCharacterAnimationSet(
            entryAnimationName: "protect_in",
            exitAnimationName: "protect_out");

        private SpineCharacterWrapper _characterWrapper;

        private bool _isDucking;

        /// <summary>
        /// Play calls only take effect after this runs. The wrapper is reparented keeping its local
        /// transform (worldPositionStays is false), activated, and given the idle routine.
        /// </summary>
        public void SetupWithSpineCharacter(SpineCharacterWrapper character)
        {
            _characterWrapper = character;
            _characterWrapper.transform.SetParent(characterContainer, false);
            _characterWrapper.gameObject.SetActive(true);

            StartCoroutine(IdleRoutine());
        }

        public void PlayIdleAnimation()
        {
            PlayAnimationSet(ANIMSET_IDLE);
        }

        public void PlayWinAnimation()
        {
            PlayAnimationSet(ANIMSET_WIN, isSkippingExit: true);
        }

        public void PlayLoseAnimation()
        {
            PlayAnimationSet(ANIMSET_LOSE);
        }

        public void PlayCheerAnimation()
        {
            PlayOneTimeAnimation(ANIM_CHEER);
        }

        public void PlaySpawnAnimation()
        {
            PlayOneTimeAnimation(ANIM_POWER_UP);
        }

        /// <summary>
        /// The setter acts only on a change. True while not ducking enters the protect set; false
        /// while ducking returns to idle; repeating the current value does nothing.
        /// </summary>
        public bool IsDucking
        {
            get { return _isDucking; }

            set
            {
                if (_isDucking && !value)
                {
                    LeaveDuckingState();
                }
                else if (!_isDucking)
                {
                    if (value)
                    {
                        EnterDuckingState();
                    }
                }
            }
        }

        private IEnumerator IdleRoutine()
        {
            // The first idle one-shot comes no sooner than three seconds after setup.
            yield return new WaitForSeconds(3);

            while (true)
            {
                var animationName = Random.value > 0.5f ? ANIM_IDLE_01 : ANIM_IDLE_02;

                // Idle one-shots missing from this skeleton's data are skipped, so such characters
                // just keep looping.
                if (_characterWrapper.skeletonAnimation.Skeleton.Data.Animations.Exists(
                    (Spine.Animation a) => {
                        return a.Name == animationName;
                    }))
                {
                    PlayOneTimeAnimation(animationName);
                }

                // Waits frame by frame until any one-shot or other set, such as win or protect,
                // has ended and the wrapper is back on the idle set.
                while (_characterWrapper.IsAnimationSetInterrupted()
                    || _characterWrapper.CurrentAnimationSet != ANIMSET_IDLE)
                {
                    // just wait
                    yield return null;
                }

                // A random pause of 3 to 10 seconds before the next idle one-shot.
                var waitTime = Random.Range(3f, 10f);
                yield return new WaitForSeconds(waitTime);

                // Checked again because a cheer, spawn or ducking may have started during the
                // pause.
                while (_characterWrapper.IsAnimationSetInterrupted()
                    || _characterWrapper.CurrentAnimationSet != ANIMSET_IDLE)
                {
                    // just wait animation to end
                    yield return null;
                }
            }
        }

        private void EnterDuckingState()
        {
            PlayAnimationSet(ANIMSET_PROTECT, isSkippingExit: true);
            _isDucking = true;
        }

        private void LeaveDuckingState()
        {
            PlayAnimationSet(ANIMSET_IDLE);
            _isDucking = false;
        }

        private void PlayAnimationSet(SpineCharacterAnimationSet animationSet, bool isSkippingExit = false)
        {
            // Requests made before SetupWithSpineCharacter are dropped, not queued.
            if (_characterWrapper != null)
            {
                _characterWrapper.SwitchToAnimationSet(animationSet, isSkippingExit);
            }
        }

        private void PlayOneTimeAnimation(string animationName)
        {
            if (_characterWrapper != null)
            {
                _characterWrapper.InterruptWithOneShotAnimation(animationName);
            }
        }
    }
}
