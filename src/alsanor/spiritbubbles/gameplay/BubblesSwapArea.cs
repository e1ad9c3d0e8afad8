/*
 * Holds the two circular touch zones around the queued and the loaded bubble. It gives them to
 * other code as a plain value snapshot and draws them in the editor when the object is selected.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
    public class BubblesSwapArea : MonoBehaviour
    {
        public Transform queuedBubbleSwapAreaCenter;
        public Transform loadedBubbleSwapAreaCenter;
        public float queuedBubbleSwapAreaRadius;
        public float loadedBubbleSwapAreaRadius;

        /// <summary>
        /// A value copy of the zones in world coordinates, so a caller keeps the positions as they
        /// were when GetSwapAreaData ran.
        /// </summary>
        public struct Data
        {
            public Vector3 queuedBubbleSwapAreaCenter;
            public Vector3 loadedBubbleSwapAreaCenter;
            public float queuedBubbleSwapAreaRadius;
            public float loadedBubbleSwapAreaRadius;
        }

        /// <summary>
        /// Reads both transforms' current world positions, so both must be assigned. The radii are
        /// copied as set, with no transform scale applied.
        /// </summary>
        public Data GetSwapAreaData()
        {
            return new Data()
            {
                queuedBubbleSwapAreaCenter = queuedBubbleSwapAreaCenter.position,
                loadedBubbleSwapAreaCenter = loadedBubbleSwapAreaCenter.position,
                queuedBubbleSwapAreaRadius = queuedBubbleSwapAreaRadius,
                loadedBubbleSwapAreaRadius = loadedBubbleSwapAreaRadius,
            };
        }

        /// <summary>
        /// Each center is checked for null separately, so a half-configured object still shows
        /// whichever zone is assigned.
        /// </summary>
        void OnDrawGizmosSelected()
        {
            if (queuedBubbleSwapAreaCenter != null)
                Gizmos.DrawWireSphere(queuedBubbleSwapAreaCenter.position, queuedBubbleSwapAreaRadius);
            if (loadedBubbleSwapAreaCenter != null)
                Gizmos.DrawWireSphere(loadedBubbleSwapAreaCenter.position, loadedBubbleSwapAreaRadius);
        }
    }
}
