/*
 * Each physics step rescales the velocity to a stored speed, so bounces change direction but keep
 * magnitude. The speed is sampled again after enable, Invalidate or Stop.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
	public class MaintainSpeedBehaviour : MonoBehaviour
	{
		public Rigidbody2D rigidBody;
		float speed;
		bool isValueInvalid = true;
		
		public void Stop()
		{
			rigidBody.velocity = Vector2.zero;
			Invalidate();
		}
		
		public void Invalidate()
		{
			isValueInvalid = true;
		}
		
		void OnEnable()
		{
			isValueInvalid = true;
		}
		
		void FixedUpdate()
		{
			if (isValueInvalid)
			{
				speed = rigidBody.velocity.magnitude;
				isValueInvalid = false;
			}
			rigidBody.velocity = rigidBody.velocity.normalized * speed;
		}
	}
}
