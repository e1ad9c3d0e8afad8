/*
 * Raises one signal per collected item kind (bubble, shard or iron bubble), each carrying that
 * item's data.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using Alsanor.Signals;
    using foundation;

    public interface ICauldronsEngine :
        IBaseEngine
    {
        Signal<BubbleData> BubbleCollectedSignal { get; }
        Signal<ShardData> ShardCollectedSignal { get; }
        Signal<IronBubbleData> IronBubbleCollectedSignal { get; }
    }
}
