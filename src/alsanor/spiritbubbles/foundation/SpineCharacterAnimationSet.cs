/*
 * Holds three Spine animation names for entering, looping idle and exiting. Any of them may be
 * null; the wrapper skips null or empty names.
 */
namespace alsanor.spiritbubbles.foundation
{
	public class SpineCharacterAnimationSet
	{
		public string EnterAnimation { get; private set; }
		public string IdleAnimation { get; private set; }
		public string ExitAnimation { get; private set; }

		public SpineCharacterAnimationSet(string entryAnimationName = null, string loopAnimationName = null, string exitAnimationName = null)
		{
			EnterAnimation = entryAnimationName;
			IdleAnimation = loopAnimationName;
			ExitAnimation = exitAnimationName;
		}
	}
}
