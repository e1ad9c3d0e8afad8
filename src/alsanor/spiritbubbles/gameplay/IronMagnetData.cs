/*
 * Plain settings for one iron magnet: its state, its strength and its radius of pull.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using alsanor.spiritbubbles.foundation;
    using config;

    public class IronMagnetData : BehaviourData<IronMagnetBehaviour>
    {
        public IronMagnetState state;
        public IronMagnetStrength strength;
        public float radius;
    }
}
