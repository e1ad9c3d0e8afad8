/*
 * Triggers camera shakes from a count of exploded grid nodes, or for a pigeon house.
 */
namespace alsanor.spiritbubbles.gameplay
{
    public interface ICameraShakeEngine
    {
        void ShakeWithGridNodesExploded(int gridNodesCount);
        void ShakeForPigeonHouse();
    }
}
