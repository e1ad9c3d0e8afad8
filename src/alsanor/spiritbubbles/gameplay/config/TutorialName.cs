/*
 * Lists tutorials under explicit integer values 1 to 17, leaving None as the unnumbered zero
 * entry.
 */
namespace alsanor.spiritbubbles.gameplay.config
{
	public enum TutorialName
	{
		/// <summary>
		/// None takes the implicit value 0, so it is also default(TutorialName).
		/// </summary>
		None,

		OverlayAimHere = 1,

		PopupMatchThree = 2,
		PopupBubbleBounce = 3,
		PopupChainReaction = 4,
		PopupGoldenHinge = 5,
		OverlayBubbleSwap = 6,
		PopupCollectible = 7,
		PopupCompanion = 8,
		PopupObjectiveBalloonBlock = 9,
		PopupObjectiveBalloonBounce = 10,
		PopupObjectiveFire = 11,

		PopupRemoveHingeBoost = 12,
		PopupFireballBoost = 13,
		PopupBombRushBoost = 14,
		PopupHinge = 15,

		PopupPigeonHouseDestruction = 16,
		PopupPigeonHouseHinge = 17
	}
}
