/*
 * Attaches a loaded spine character under this object and switches it between idle and talk
 * animations for the speech root.
 */
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
	public class TutorialCharacter : MonoBehaviour
	{
		private static readonly string IDLE_ANIMATION = "idle";
		private static readonly string TALK_ANIMATION = "talk";

		public SpineCharacterWrapper characterWrapper;

		SpineCharacterAnimationSet _animationSetIdle;
		SpineCharacterAnimationSet _animationSetTalk;

		public void ConfigureWithCharacter(SpineCharacterWrapper characterWrapper)
		{
			this.characterWrapper = characterWrapper;

			// Passing false keeps the wrapper's local position, rotation and scale when it is
			// reparented here.
			characterWrapper.transform.SetParent(this.transform, false);
			characterWrapper.gameObject.SetActive(true);

			if (characterWrapper)
			{
				// Only the main animation name is set for each set.
				this._animationSetIdle = new SpineCharacterAnimationSet(null, IDLE_ANIMATION, null);
				this._animationSetTalk = new SpineCharacterAnimationSet(null, TALK_ANIMATION, null);
			}
		}

		public void PlayIdleAnimation()
		{
			// Unity's object check makes these calls do nothing when the wrapper is unset or
			// destroyed.
			if (characterWrapper)
			{
				characterWrapper.SwitchToAnimationSet(this._animationSetIdle);
			}
		}

		public void PlayTalkAnimation()
		{
			if (characterWrapper)
			{
				characterWrapper.SwitchToAnimationSet(this._animationSetTalk);
			}
		}
	}
}
