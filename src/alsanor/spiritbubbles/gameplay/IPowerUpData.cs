/*
 * Lets an object expose the PowerUpData it carries through a getter.
 */
namespace alsanor.spiritbubbles.gameplay
{
    public interface IPowerUpData
    {
        PowerUpData PowerUpData { get; }
    }
}
