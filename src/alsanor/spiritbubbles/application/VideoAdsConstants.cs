/*
 * Currency name that the video ad reward callback must report for a life reward.
 */
namespace alsanor.spiritbubbles.application
{
	public static class VideoAdsConstants
	{
		public static readonly string CURRENCY_LIVES = "lives";
	}
}
