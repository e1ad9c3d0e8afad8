namespace alsanor.spiritbubbles.foundation
{
	public class SpineCharacterAnimationSet
	{
		public string EnterAnimation { get; private set; }
		public string IdleAnimation { get; private set; }
		public string ExitAnimation { get; private set; }

		public SpineCharacterAnimationSet(string enterAnimation, string idleAnimation, string exitAnimation)
		{
			EnterAnimation = enterAnimation;
			IdleAnimation = idleAnimation;
			ExitAnimation = exitAnimation;
		}
	}
}
