/*
 * Drives a Spine skeleton on track 0 through animation sets. Switching plays the old set's exit,
 * then the new set's enter, then its looping idle, and each step is queued only behind one that
 * actually played. Animation events are forwarded through a signal once Start subscribes. A
 * one-shot can replace the track and fall back to the set's idle, and IsAnimationSetInterrupted
 * reports when track 0 plays something outside the current set.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using Alsanor.Signals;

namespace alsanor.spiritbubbles.foundation {
	public class SpineCharacterWrapper : MonoBehaviour {
		private enum SetAnimationType {
			Enter,
			Idle,
			Exit
		}

		public bool isAssetBundled;

		public SkeletonAnimation skeletonAnimation;

		public readonly Signal<Spine.Event> characterAnimationEventSignal = new Signal<Spine.Event>();

		public SpineCharacterAnimationSet CurrentAnimationSet { get; private set; }

		Spine.AnimationState AnimationState {
			get { return skeletonAnimation.state; }
		}

		void Awake() {
			// Bundled instances start inactive, so Start and the event subscription wait until
			// something activates them.
			if (isAssetBundled) {
				gameObject.SetActive(false);
			}
		}

		void Start() {
			Initialize();
		}

		void Initialize() {
			skeletonAnimation.state.Event += HandleCharacterAnimationEvent;
		}

		void HandleCharacterAnimationEvent(Spine.AnimationState state, int trackindex, Spine.Event e) {
			characterAnimationEventSignal.Dispatch(e);
		}

		public void SwitchToAnimationSet(SpineCharacterAnimationSet animationSet, bool isSkippingExit = false) {
			bool isAnyAnimationAdded = false;

			if (!isSkippingExit) {
				// The first animation that plays replaces the track, and later ones queue behind
				// it. For example, exit "out", enter "in" and idle "idle" give "out" set, "in"
				// queued, then "idle" queued looping. Without an exit, the enter cuts the current
				// animation at once.
				isAnyAnimationAdded |= AddAnimationIfAvailable(CurrentAnimationSet, SetAnimationType.Exit, false);
			}

			isAnyAnimationAdded |= AddAnimationIfAvailable(animationSet, SetAnimationType.Enter, isAnyAnimationAdded);
			AddAnimationIfAvailable(animationSet, SetAnimationType.Idle, isAnyAnimationAdded);

			CurrentAnimationSet = animationSet;
		}

		public void InterruptWithOneShotAnimation(string animationName) {
			AnimationState.SetAnimation(0, animationName, false);
			// With no current set or no idle, the one-shot stays on the track after it finishes.
			AddAnimationIfAvailable(CurrentAnimationSet, SetAnimationType.Idle, true);
		}
		
		public bool IsAnimationSetInterrupted()
		{
			TrackEntry trackEntry = AnimationState.GetCurrent(0);

			// With no current set, any playing entry counts as an interruption. An entry with no
			// Animation never counts.
			bool currentIsNullAndThereIsATrackEntry = CurrentAnimationSet == null && trackEntry != null;
			bool currentIsntNullButThereIsATrackEntryAndItsAnimationIsDifferent = CurrentAnimationSet != null && trackEntry != null
			                                   && trackEntry.Animation != null
			                                   && trackEntry.Animation.Name != CurrentAnimationSet.EnterAnimation
			                                   && trackEntry.Animation.Name != CurrentAnimationSet.IdleAnimation
			                                   && trackEntry.Animation.Name != CurrentAnimationSet.ExitAnimation;
			return currentIsNullAndThereIsATrackEntry || currentIsntNullButThereIsATrackEntryAndItsAnimationIsDifferent;
		}

		bool AddAnimationIfAvailable(SpineCharacterAnimationSet animationSet, SetAnimationType animationType, bool addAfterCurrent) {
			string animationName = null;
			// Only idle animations loop.
			bool isLooping = animationType == SetAnimationType.Idle;

			if (animationSet != null) {
				switch (animationType) {
					case SetAnimationType.Enter:
						animationName = animationSet.EnterAnimation;
						break;
					case SetAnimationType.Idle:
						animationName = animationSet.IdleAnimation;
						break;
					case SetAnimationType.Exit:
						animationName = animationSet.ExitAnimation;
						break;
				}
			}

			bool hasAnimation = !string.IsNullOrEmpty(animationName);
			if (hasAnimation) {
				if (addAfterCurrent) {
					AnimationState.AddAnimation(0, animationName, isLooping, 0f);
				} else {
					AnimationState.SetAnimation(0, animationName, isLooping);
				}
			}

			return hasAnimation;
		}
	}
}
