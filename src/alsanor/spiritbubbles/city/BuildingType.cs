/*
 * Lists the building kinds, with None first as the default value.
 */
namespace alsanor.spiritbubbles.city
{
	public enum BuildingType
	{
		None,
		Monument,
		Restaurant,
		Roadblock,
		Trader,
		Factory
	}
}
