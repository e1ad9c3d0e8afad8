/*
 * Lists five building element kinds; the default value is ConstructionSite.
 */
namespace alsanor.spiritbubbles.city
{
	public enum BuildingElementType
	{
		ConstructionSite,
		BlockingConstructionSite,
		CrimeScene,
		ResourceProgressBar,
		HiddenBuildingIndicator
	}
}
