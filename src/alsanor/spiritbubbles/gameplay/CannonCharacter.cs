/*
 * Drives the cannon character's Spine animations and its part in loading bubbles.
 * PlayLoadAnimation hides the new queued bubble until the animation fires its grab event. The grab
 * event then parents the bubble to the hand, and the release event hands it to the target anchor.
 * _cannonBubbleBehaviour holds the bubble still in the hand and is cleared on release. Every other
 * animation call first ends any load in progress through JumpBackToIdleIfLoading, so the bubble is
 * never left hidden or stuck in the hand. Ducking is a two-state property that switches between
 * the duck and idle animation sets only when its value changes.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using alsanor.spiritbubbles.foundation;
using Event = Spine.Event;

namespace alsanor.spiritbubbles.gameplay
{
    public class CannonCharacter : MonoBehaviour
    {
        /// <summary>
        /// These must match the event names keyed in the Spine animation. Any other event name only
        /// logs a warning.
        /// </summary>
        private const string EVENT_GRAB    = "bubble_grab";
        private const string EVENT_RELEASE = "bubble_release";

        private const string ANIM_LOAD        = "raccoon_loading_01";
        private const string ANIM_CHEER_1     = "raccoon_celebrate_in_game_01";
        private const string ANIM_CHEER_2     = "raccoon_celebrate_in_game_02";
        private const string ANIM_CHEER_3     = "raccoon_celebrate_in_game_03";
        private const string ANIM_IDLE_SCRATCH_HEAD   = "raccoon_idle_02";
        
        private static readonly SpineCharacterAnimationSet ANIMSET_IDLE = new SpineCharacterAnimationSet(
            null,
            "raccoon_idle_01",
            null
        );
        private static readonly SpineCharacterAnimationSet ANIMSET_DUCK = new SpineCharacterAnimationSet(
            "raccoon_protect_in",
            null,
            "raccoon_protect_out"
        );
        private static readonly SpineCharacterAnimationSet ANIMSET_WIN_1 = new SpineCharacterAnimationSet(
            "raccoon_celebrate_end_of_level_in_01",
            "raccoon_celebrate_end_of_level_loop_01",
            null
        );
        private static readonly SpineCharacterAnimationSet ANIMSET_WIN_2 = new SpineCharacterAnimationSet(
            "raccoon_celebrate_end_of_level_in_02",
            "raccoon_celebrate_end_of_level_loop_02",
            null
        );
        private static readonly SpineCharacterAnimationSet ANIMSET_LOSE = new SpineCharacterAnimationSet(
            "raccoon_failed",
            null,
            null
        );

        public SpineCharacterWrapper characterWrapper;
        public Transform bubbleTargetAnchor;
        public BoneFollower characterHandFollower;

        /// <summary>
        /// Only the IsDucking setter and the Enter/Leave methods change this flag.
        /// </summary>
        private bool _isDucking;

        /// <summary>
        /// Set only between PlayLoadAnimation and the release of that bubble. While it is set, a
        /// load counts as in progress.
        /// </summary>
        private CannonBubbleBehaviour _cannonBubbleBehaviour;

        #region public API

        /// <summary>
        /// If an earlier bubble was never released, it is made visible again before its reference
        /// is overwritten. Otherwise it would stay hidden and no longer be tracked.
        /// </summary>
        public void PlayLoadAnimation(CannonBubbleBehaviour cannonBubbleBehaviour)
        {
            if (_cannonBubbleBehaviour)
            {
                _cannonBubbleBehaviour.gameObject.SetActive(true);
            }
            _cannonBubbleBehaviour = cannonBubbleBehaviour;
            _cannonBubbleBehaviour.gameObject.SetActive(false);
            characterWrapper.InterruptWithOneShotAnimation(ANIM_LOAD);
        }

        /// <summary>
        /// Cuts a load short. The character snaps to idle with the same true flag PlayAnimationSet
        /// calls isSkippingExit, and the bubble is shown and released at once. With no bubble
        /// pending this does nothing.
        /// </summary>
        public void JumpBackToIdleIfLoading()
        {
            if (_cannonBubbleBehaviour)
            {
                characterWrapper.SwitchToAnimationSet(ANIMSET_IDLE, true);
                _cannonBubbleBehaviour.gameObject.SetActive(true);
                CharacterReleaseNextBubble();
            }
        }
        
        public void ReleaseAnyGrabbedBubble()
        {
            CharacterReleaseNextBubble();
        }
        
        public void PlayIdleAnimation()
        {
            PlayAnimationSet(ANIMSET_IDLE);
        }

        public void PlayCheerAnimation()
        {
            string cheerAnimation;
            // The int overload of Random.Range excludes its upper bound, so the result is 1, 2 or
            // 3. Each cheer is equally likely.
            switch (Random.Range(1, 4))
            {
                case 1:  cheerAnimation = ANIM_CHEER_1; break;
                case 2:  cheerAnimation = ANIM_CHEER_2; break;
                default: cheerAnimation = ANIM_CHEER_3; break;
            }
            PlayOneTimeAnimation(cheerAnimation);
        }
        
        public void PlayWinAnimation()
        {
            // Random.value is at most 0.7 about 70% of the time, which picks the first win set.
            // The rest goes to the second.
            var animationSet = (Random.value <= 0.7f) ? ANIMSET_WIN_1 : ANIMSET_WIN_2;
            PlayAnimationSet(animationSet);    
        }

        public void PlayLooseAnimation()
        {
            PlayAnimationSet(ANIMSET_LOSE);
        }

        public bool IsDucking
        {
            get { return _isDucking; }
            // Only a real change triggers an animation. Setting the current value again does
            // nothing, which lets the cannon engine assign this on every aim update.
            set
            {
                if (_isDucking && !value)
                {
                    LeaveDuckingState();
                }
                else if (!_isDucking && value)
                {
                    EnterDuckingState();
                }
            }
        }

        #endregion

        #region internals

        /// <summary>
        /// Every set switch first finishes any load in progress. Otherwise the queued bubble could
        /// stay hidden if the grab event never plays.
        /// </summary>
        private void PlayAnimationSet(SpineCharacterAnimationSet animationSet, bool isSkippingExit = false)
        {
            JumpBackToIdleIfLoading();
            characterWrapper.SwitchToAnimationSet(animationSet, isSkippingExit);
        }

        private void PlayOneTimeAnimation(string animationName)
        {
            JumpBackToIdleIfLoading();
            characterWrapper.InterruptWithOneShotAnimation(animationName);
        }

        private void EnterDuckingState()
        {
            // The duck set has no loop animation. The flag is changed after the animation call, so
            // PlayAnimationSet still sees the old state.
            PlayAnimationSet(ANIMSET_DUCK, true);
            _isDucking = true;
        }

        private void LeaveDuckingState()
        {
            PlayAnimationSet(ANIMSET_IDLE);
            _isDucking = false;
        }

        /// <summary>
        /// The listener is added after the first idle switch. The idle loop starts once per enabled
        /// object and is stopped only when the coroutine ends with the object.
        /// </summary>
        private void Start()
        {
            PlayIdleAnimation();
            characterWrapper.characterAnimationEventSignal.AddListener(HandleCharacterAnimationEvent);
            StartCoroutine(RandomIdleAnimationRoutine());
        }

        public IEnumerator RandomIdleAnimationRoutine()
        {
            while (true)
            {
                // Waits between 10 and 30 seconds on each pass.
                yield return new WaitForSeconds(10f + (Random.value * 20f));
                // The head scratch plays only while the idle set is active and not interrupted, so
                // it never cuts into a cheer, a duck or a load.
                if (characterWrapper.CurrentAnimationSet == ANIMSET_IDLE)
                {
                    if (!characterWrapper.IsAnimationSetInterrupted())
                    {
                        PlayOneTimeAnimation(ANIM_IDLE_SCRATCH_HEAD);
                    }
                }
            }
        }

        private void HandleCharacterAnimationEvent(Event e)
        {
            var eventName = e.Data.Name;
            // Known events return at once. A null name or any other name falls through to the
            // warning.
            if (eventName != null)
            {
                switch (eventName)
                {
                    case EVENT_GRAB:    CharacterGrabNextBubble();    return;
                    case EVENT_RELEASE: CharacterReleaseNextBubble(); return;
                }
            }
            Debug.LogWarning("Unhandled event in character animation.");
        }

        private void CharacterGrabNextBubble()
        {
            if (_cannonBubbleBehaviour)
            {
                _cannonBubbleBehaviour.gameObject.SetActive(true);
                _cannonBubbleBehaviour.transform.SetParent(characterHandFollower.transform);
                // The bubble is moved 3 units below its place, relative to the hand, and then
                // tweened to the hand over 0.2 s. This makes it look like it is lifted into the
                // grip.
                _cannonBubbleBehaviour.transform.position += Vector3.down * 3;
                _cannonBubbleBehaviour.transform.DOLocalMove(Vector3.zero, 0.2f);
            }
        }
        
        /// <summary>
        /// Clearing the reference at the end makes later calls do nothing until the next
        /// PlayLoadAnimation. That is why JumpBackToIdleIfLoading and ReleaseAnyGrabbedBubble can
        /// both call this.
        /// </summary>
        private void CharacterReleaseNextBubble()
        {
            if (_cannonBubbleBehaviour)
            {
                _cannonBubbleBehaviour.gameObject.SetActive(true);
                _cannonBubbleBehaviour.transform.SetParent(bubbleTargetAnchor.transform);
                _cannonBubbleBehaviour.transform.DOLocalMove(Vector3.zero, 0.2f);
                _cannonBubbleBehaviour = null;
            }
        }

        #endregion
    }
}
