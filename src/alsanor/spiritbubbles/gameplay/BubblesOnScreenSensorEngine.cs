/*
 * Reports bubbles that enter the screen. While enabled it listens to a collider reporter's
 * trigger-enter signal. When a collider tagged as a bubble enters, it dispatches that bubble's
 * data on its own signal.
 */
using Alsanor.Signals;
using UnityEngine;
using ImmutableCollections;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.utils;

namespace alsanor.spiritbubbles.gameplay
{
    public class BubblesOnScreenSensorEngine : BaseEngine, IBubblesOnScreenSensorEngine
    {
	    public ColliderEventsReporter colliderEventsReporter;
        
	    public Signal<BubbleData> BubbleEnteredScreenSignal { get; private set; }

        public BubblesOnScreenSensorEngine()
        {
            // The signal is created in the constructor, so listeners can subscribe before the
            // engine is enabled.
            BubbleEnteredScreenSignal = new Signal<BubbleData>();
        }
        
        private void OnEnable()
        {
	        // Subscribed only while enabled and removed in OnDisable, so a disabled engine
	        // dispatches nothing.
	        colliderEventsReporter.triggerEnterSignal.AddListener( HandleTriggerEnter );
        }

        private void OnDisable()
        {
	        colliderEventsReporter.triggerEnterSignal.RemoveListener( HandleTriggerEnter );
        }

        void HandleTriggerEnter(Collider2D otherCollider)
        {
	        if (otherCollider.CompareTag( Tags.BUBBLE ))
	        {
		        // Expects every collider with the bubble tag to carry a BubbleBehaviour.
		        BubbleEnteredScreenSignal.Dispatch( otherCollider.GetComponent<BubbleBehaviour>().data );
	        }
        }
    }
}
