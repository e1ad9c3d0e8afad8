/*
 * Rebroadcasts Unity's 2D trigger and collision enter and exit callbacks as Signal dispatches, so
 * other objects can react to this collider by subscribing instead of adding their own
 * MonoBehaviour. Each of the four callbacks has its own inspector flag; all default to false, so
 * nothing is dispatched until a flag is set.
 */
using UnityEngine;

using Alsanor.Signals;

namespace alsanor.spiritbubbles.gameplay
{
	public class ColliderEventsReporter : MonoBehaviour
	{
		[Header("Trigger")]
		public bool isReportingTriggerEnter;
		public bool isReportingTriggerExit;
		
		[Header("Collision")]
		public bool isReportingCollisionEnter;
		public bool isReportingCollisionExit;
		
		/// <summary>
		/// Created with the component, so subscribing never meets a null signal.
		/// </summary>
		public Signal<Collider2D> triggerEnterSignal = new Signal<Collider2D>();
		public Signal<Collider2D> triggerExitSignal = new Signal<Collider2D>();
		public Signal<Collision2D> collisionEnterSignal = new Signal<Collision2D>();
		public Signal<Collision2D> collisionExitSignal = new Signal<Collision2D>();
		
		private void OnTriggerEnter2D(Collider2D otherCollider)
		{
			if (isReportingTriggerEnter)
			{
				triggerEnterSignal.Dispatch(otherCollider);
			}
		}
		
		private void OnTriggerExit2D(Collider2D otherCollider)
		{
			if (isReportingTriggerExit)
			{
				triggerExitSignal.Dispatch(otherCollider);
			}
		}
		
		private void OnCollisionEnter2D(Collision2D collision)
		{
			if (isReportingCollisionEnter)
			{
				collisionEnterSignal.Dispatch(collision);
			}
		}
		
		private void OnCollisionExit2D(Collision2D collision)
		{
			if (isReportingCollisionExit)
			{
				collisionExitSignal.Dispatch(collision);
			}
		}
	}
}
