/*
 * Two physics drivers for helicopter hinges. GoldenHelicopterMotionBehaviour keeps its hinge
 * swinging by adding torque whenever a swing's peak speed falls short. HelicopterHingeBehaviour
 * ties a bubble to a hovering rotor. Each physics step it rebuilds the rotor's vertical speed,
 * caps its height, and holds the bubble upright.
 */
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class GoldenHelicopterMotionBehaviour : MonoBehaviour
	{
		public Rigidbody2D rigidbodyHere;
		public HingeJoint2D hingeJoint;

		private float _highestJointSpeedOnSwing = 0f;

		private bool _swingClockwise;

		private void FixedUpdate()
		{
			float currentVelocity = hingeJoint.jointSpeed;

			float absVelocity = Mathf.Abs(currentVelocity);

			if(absVelocity > _highestJointSpeedOnSwing)
			{
				_highestJointSpeedOnSwing = absVelocity;
			}

			// A change in the joint speed's sign marks the end of a swing.
			if (_swingClockwise && currentVelocity < 0f ||
				!_swingClockwise && currentVelocity > 0f)
			{
				_swingClockwise = !_swingClockwise;

				// Only weak swings are boosted. A peak of 40 gives a torque of (60 − 40) × 0.01 =
				// 0.2. The sign is −1 when the new swing has positive joint speed and +1 when it
				// is negative.
				if(_highestJointSpeedOnSwing < 60f)
				{
					float direction = !_swingClockwise ? 1f : -1f;

					rigidbodyHere.AddTorque(direction * (60f - _highestJointSpeedOnSwing) * 0.01f, ForceMode2D.Force);
				}

				_highestJointSpeedOnSwing = 0f;
			}
		}
	}

	public class HelicopterHingeBehaviour : BaseHingeBehaviour
	{
		public Rigidbody2D rigidbody2DHere;
		public HingeJoint2D helicopterHingeCollider;

		private HingeJoint2D _hingeJoint;
		private Rigidbody2D _bubbleRigid;

		public float compensationVelocityY = 1f;
		public float compensationMinCap = -.1f;
		public float velocityDampingFactor = .7f;

		private float _velocityY;
		private float _levelHeight;

		public override void ConnectBubble(BubbleBehaviour bubble)
		{
			if (_hingeJoint != null)
			{
				throw new UnityException("Trying to connect a  helicopter hinge twice");
			}

			Rigidbody2D connectedBubbleRigid = bubble.rigidbody2DHere;
			_bubbleRigid = bubble.rigidbody2DHere;

			// The rotor is kept from rotating. The HingeJoint2D added below, limited to ±60°, lets
			// the bubble swing beneath it.
			rigidbody2DHere.constraints = RigidbodyConstraints2D.FreezeRotation;

			// The collider is parented to the bubble so that it moves with it. Disconnect moves it
			// back under the rotor.
			helicopterHingeCollider.transform.parent = bubble.transform;
			helicopterHingeCollider.connectedBody = connectedBubbleRigid;

			_hingeJoint = gameObject.AddComponent<HingeJoint2D>();
			_hingeJoint.connectedBody = connectedBubbleRigid;
			_hingeJoint.autoConfigureConnectedAnchor = true;
			
			_hingeJoint.enableCollision = false;
			_hingeJoint.useLimits = true;
			_hingeJoint.limits = new JointAngleLimits2D { min = -60f, max = 60f };
		}

		public override void Disconnect()
		{
			if (_hingeJoint != null)
			{
				Destroy(_hingeJoint);

				helicopterHingeCollider.transform.parent = transform;
				helicopterHingeCollider.connectedBody = null;
				
				_hingeJoint = null;
				_bubbleRigid = null;
			}
		}

		public void SetLevelHeight(float levelHeight)
		{
			_levelHeight = levelHeight;
		}

		private void FixedUpdate()
		{
			// No rotor motion is applied while the bubble is kinematic, for example while it is
			// culled.
			if (_bubbleRigid.isKinematic) { return; }

			Vector2 velocity = rigidbody2DHere.velocity;

			// The adjustment grows with the square of the current vertical speed. At 0 speed it is
			// 1. At 2 speed, with damping 0.7, it is 1 + 1.4² = 2.96.
			float compensationVelocity = compensationVelocityY + Mathf.Pow(velocity.y * velocityDampingFactor, 2);

			// Falling or standing still pushes the stored speed up, and rising pulls it down, so
			// the rotor bobs around a hover.
			if (velocity.y <= 0)
			{
				_velocityY += compensationVelocity;
			}
			else
			{
				_velocityY -= compensationVelocity;
			}

			// The floor of −0.1 limits how fast the rotor may sink.
			_velocityY = Mathf.Max(_velocityY, compensationMinCap);

			rigidbody2DHere.velocity = new Vector2(0, _velocityY);

			Vector3 position = transform.position;
			float positionY = position.y;

			// The rotor cannot rise above the height set by the engine.
			if(positionY > _levelHeight)
			{
				position.y = _levelHeight;
				rigidbody2DHere.MovePosition(position);
			}

			_bubbleRigid.MoveRotation(0);
		}
	}
}
