/*
 * Merges the signals of all assigned cauldrons into three engine-wide signals, so listeners
 * subscribe once rather than per cauldron. The signals are made in the constructor, before Awake
 * wires each cauldron to the relay handlers. OnDestroy unhooks them, so the cauldrons array must
 * still be set then.
 */
using alsanor.spiritbubbles.foundation;
using Alsanor.Signals;

namespace alsanor.spiritbubbles.gameplay
{
    public class CauldronsEngine : BaseEngine, ICauldronsEngine
    {
        /// <summary>
        /// Assigned before Awake; each element is subscribed on Awake and unsubscribed on
        /// OnDestroy.
        /// </summary>
        public CauldronBehaviour[] cauldrons;

        public CauldronsEngine()
        {
            BubbleCollectedSignal = new Signal<BubbleData>();
            ShardCollectedSignal = new Signal<ShardData>();
            IronBubbleCollectedSignal = new Signal<IronBubbleData>();
        }

        /// <summary>
        /// Set only in the constructor, so listeners can subscribe at any time after creation.
        /// </summary>
        public Signal<BubbleData> BubbleCollectedSignal { get; private set; }
        public Signal<ShardData> ShardCollectedSignal { get; private set; }
        public Signal<IronBubbleData> IronBubbleCollectedSignal { get; private set; }

        private void Awake()
        {
            foreach (CauldronBehaviour cauldron in cauldrons)
            {
                cauldron.bubbleCollectedSignal.AddListener(HandleBubbleCollected);
                cauldron.shardCollectedSignal.AddListener(HandleShardCollected);
                cauldron.ironBubbleCollectedSignal.AddListener(HandeIronBubbleCollected);
            }
        }

        private void OnDestroy()
        {
            foreach (CauldronBehaviour cauldron in cauldrons)
            {
                cauldron.bubbleCollectedSignal.RemoveListener(HandleBubbleCollected);
                cauldron.shardCollectedSignal.RemoveListener(HandleShardCollected);
                cauldron.ironBubbleCollectedSignal.RemoveListener(HandeIronBubbleCollected);
            }
        }

        /// <summary>
        /// Each handler passes its payload on unchanged.
        /// </summary>
        private void HandleBubbleCollected(BubbleData bubbleData)
        {
            BubbleCollectedSignal.Dispatch(bubbleData);
        }

        private void HandleShardCollected(ShardData cluster)
        {
            ShardCollectedSignal.Dispatch(cluster);
        }

        private void HandeIronBubbleCollected(IronBubbleData ironBubbleData)
        {
            IronBubbleCollectedSignal.Dispatch(ironBubbleData);
        }
    }
}
