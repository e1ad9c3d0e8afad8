/*
 * Supplies one float: the radius used when scanning for adjacent grid nodes.
 */
namespace alsanor.spiritbubbles.gameplay
{
    public interface IAdjacentNodeScanner
    {
        float GetAdjacentNodeScanRadius();
    }
}
