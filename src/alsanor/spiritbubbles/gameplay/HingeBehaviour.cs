/*
 * The plain hinge: a single HingeJoint2D, added on connect and destroyed on disconnect, pins the
 * bubble to this object.
 */
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class HingeBehaviour : BaseHingeBehaviour
	{
		private HingeJoint2D _hingeJoint;

		public override void ConnectBubble(BubbleBehaviour bubble)
		{
			if(_hingeJoint != null)
			{
				throw new UnityException("Trying to connect a hinge twice");
			}

			Rigidbody2D connectedBubbleRigid = bubble.rigidbody2DHere;

			_hingeJoint = gameObject.AddComponent<HingeJoint2D>();
			_hingeJoint.connectedBody = connectedBubbleRigid;
		}

		/// <summary>
		/// Disconnecting twice, or before connecting, does nothing.
		/// </summary>
		public override void Disconnect()
		{
			if(_hingeJoint != null)
			{
				Destroy(_hingeJoint);
				_hingeJoint = null;
			}
		}
	}
}
