/*
 * Sets a bubble's layer, rigidbody and behaviour flags for each phase of its life. A flying shot
 * has no gravity, keeps its speed and has pre-collision on. A resting grid bubble gets zero
 * velocity and discrete collisions. Dropping and falling through the background use gravity 1.5 on
 * separate layers, and despawning makes the body non-kinematic. Two overloads take
 * IronBubbleBehaviour and change only that type's gravity, layer, collider and magnet behaviour.
 * The collider is refreshed after each layer change.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
	public static class GameElementPhysicsSetupHelper
	{
		public static void ConfigureForShot(BubbleBehaviour bubble, int predictedBouncesCount)
		{
			bubble.SetLayer(Layers.PROJECTILES);
		
			bubble.rigidbody2DHere.isKinematic = false;
			bubble.rigidbody2DHere.gravityScale = 0;
			// Continuous detection checks the path swept between physics steps, while discrete
			// checks only end positions. Discrete is used when zero or fewer bounces are
			// predicted.
			bubble.rigidbody2DHere.collisionDetectionMode = predictedBouncesCount <= 0 ? CollisionDetectionMode2D.Discrete : CollisionDetectionMode2D.Continuous;
			bubble.collisionCollider.Refresh();
			
			//Bubble properties
			bubble.SetMaintainSpeed(true);
			bubble.SetEnablePreCollision(true);
		}

		public static void ConfigureAsDiscrete(BubbleBehaviour bubble)
		{
			bubble.rigidbody2DHere.collisionDetectionMode = CollisionDetectionMode2D.Discrete;
		}

		public static void ConfigureForGrid(BubbleBehaviour bubble)
		 {
			bubble.SetLayer(Layers.GRID);
		
			bubble.rigidbody2DHere.gravityScale = 1;
			bubble.rigidbody2DHere.collisionDetectionMode = CollisionDetectionMode2D.Discrete;
			bubble.rigidbody2DHere.velocity = Vector2.zero;
			bubble.collisionCollider.Refresh();
			
			//Bubble properties
			bubble.SetMaintainSpeed(false);
			bubble.SetEnablePreCollision(false);
		}

		public static void ConfigureForDrop(BubbleBehaviour bubble)
		{
			bubble.SetLayer(Layers.BUBBLES_FALLING);
		
			bubble.rigidbody2DHere.gravityScale = 1.5f;
			bubble.collisionCollider.Refresh();
			
			//Bubble properties
			bubble.SetMaintainSpeed(false);
			bubble.SetEnablePreCollision(false);
		}
		
		public static void ConfigureAsFallThrough(BubbleBehaviour bubble)
		{
			bubble.SetLayer(Layers.BACKGROUND_FALLING);
		
			bubble.rigidbody2DHere.gravityScale = 1.5f;
			bubble.collisionCollider.Refresh();
			
			//Bubble properties
			bubble.SetMaintainSpeed(false);
			bubble.SetEnablePreCollision(false);
		}

		public static void ConfigureForDespawn(BubbleBehaviour bubble)
		{
			bubble.rigidbody2DHere.isKinematic = false;
		}
		
		/// <summary>
		/// The compiler chooses this over the BubbleBehaviour overload by argument type. It only
		/// raises gravity and leaves the layer and collider alone.
		/// </summary>
		public static void ConfigureForDrop(IronBubbleBehaviour ironBubble)
		{
			ironBubble.rigidBody2D.gravityScale = 2f;

		}
		
		public static void ConfigureForFallDown(IronBubbleBehaviour ironBubble)
		{
			ironBubble.SetLayer(Layers.BACKGROUND_FALLING);
			ironBubble.circleCollider.Refresh();
			ironBubble.ironMagnetInfluencedBehaviour.Disable();
		}
	}
}
