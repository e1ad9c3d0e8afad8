/*
 * Lets an object turn itself into a JsonSerializedSBSData value through ToSbsData.
 */
namespace alsanor.spiritbubbles.foundation
{
    public interface ISbsDataSerializable
    {
        JsonSerializedSBSData ToSbsData();
    }
}
