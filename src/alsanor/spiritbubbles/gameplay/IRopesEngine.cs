/*
 * Creates a rope from a RopeConfig and RopeData, unculls it, or destroys it by its data.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using config;
    using foundation;

    public interface IRopesEngine : IBaseEngine
    {
        void CreateRope(RopeConfig ropeConfig, RopeData rope);
        void UncullRope(RopeData ropeData);
        void DestroyRope(RopeData rope);
    }
}
