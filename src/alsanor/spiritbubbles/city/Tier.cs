/*
 * Numbers the tiers from 1, so default(Tier), which is 0, names no member.
 */
namespace alsanor.spiritbubbles.city
{
	public enum Tier
	{
		One = 1,
		Two = 2,
		Three = 3
	}
}
