/*
 * Two enums, each with implicit values 0 to 2; their defaults are Off and Light.
 */
namespace alsanor.spiritbubbles.gameplay.config
{
    public enum IronMagnetState
    {
        Off,
        On,
        AlwaysOn
    }

    public enum IronMagnetStrength
    {
        Light,
        Medium,
        Heavy
    }
}
