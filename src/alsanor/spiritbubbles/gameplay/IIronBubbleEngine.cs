/*
 * Creates an iron bubble at integer grid coordinates, then drops, destroys or lets it fall through
 * by its IronBubbleData.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using foundation;

    public interface IIronBubbleEngine : IBaseEngine
    {
        void CreateIronBubble(IronBubbleData data, int gridX, int gridY);
        void DropIronBubble(IronBubbleData ironBubbleData);
        void DestroyIronBubble(IronBubbleData data);
        void MakeIronBubbleFallThrough(IronBubbleData data);
    }
}
