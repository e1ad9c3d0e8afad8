/*
 * Distinguishes selecting the building itself from pressing its upgrade button.
 */
namespace alsanor.spiritbubbles.city
{
    public enum BuildingSelectionType
    {
        Building,
        UpgradeButton
    }
}
