/*
 * Logic switch config that adds one grid group reference id.
 */
namespace alsanor.spiritbubbles.gameplay.config
{
    [System.Serializable]
    public class PowerUpAttractorSwitchConfig : BaseLogicSwitchConfig
    {
        public int gridGroupRef;
    }
}
