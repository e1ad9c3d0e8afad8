/*
 * Forwards OnTriggerStay2D, which Unity calls every physics step while an overlap lasts, as a
 * signal when enabled.
 */
using UnityEngine;

using Alsanor.Signals;

namespace alsanor.spiritbubbles.gameplay
{
	public class ColliderStayEventsReporter : MonoBehaviour
	{
		public bool isReportingTriggerStay;
		public Signal<Collider2D> triggerStaySignal = new Signal<Collider2D>();

		private void OnTriggerStay2D(Collider2D otherCollider)
		{
			// activeSelf checks only the other object's own flag, not its parents.
			if (isReportingTriggerStay && otherCollider.gameObject.activeSelf)
			{
				triggerStaySignal.Dispatch(otherCollider);
			}
		}
	}
}
