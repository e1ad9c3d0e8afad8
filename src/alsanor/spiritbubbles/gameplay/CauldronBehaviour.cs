/*
 * Turns a trigger hit into a typed signal. The collider's tag selects a bubble, shard or iron
 * bubble, and that object's behaviour data is dispatched on the matching signal; other tags are
 * ignored.
 */
using UnityEngine;
using Alsanor.Signals;

namespace alsanor.spiritbubbles.gameplay
{
    public class CauldronBehaviour : MonoBehaviour
    {
        public Signal<BubbleData> bubbleCollectedSignal = new Signal<BubbleData>();
        public Signal<ShardData> shardCollectedSignal = new Signal<ShardData>();
        public Signal<IronBubbleData> ironBubbleCollectedSignal = new Signal<IronBubbleData>();

        public void HandleCollision(Collider2D otherCollider)
        {
            GameObject gameObject = otherCollider.gameObject;
            // The tagged object must carry the matching behaviour component, since its data is
            // read without a null check.
            if (gameObject.CompareTag(Tags.BUBBLE))
            {
                bubbleCollectedSignal.Dispatch(gameObject.GetComponent<BubbleBehaviour>().data);
            }
            else if (gameObject.CompareTag(Tags.BUBBLE_SHARD))
            {
                shardCollectedSignal.Dispatch(gameObject.GetComponent<ShardBehaviour>().data);
            }
            else if (gameObject.CompareTag(Tags.IRON_BUBBLE))
            {
                ironBubbleCollectedSignal.Dispatch(gameObject.GetComponent<IronBubbleBehaviour>().data);
            }
        }
    }
}
