/*
 * Lets any object expose the GridNodeData it is tied to through a getter.
 */
namespace alsanor.spiritbubbles.gameplay
{
    public interface IGridNodeData
    {
        GridNodeData GridNodeData { get; }
    }
}
