/*
 * Scene side of one waypoint. It tints its sprite by state and forwards bubble hits, with its
 * data, to the engine's WaypointHitByBubbleSignal.
 */
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class MineCartWaypointBehaviour : DataBehaviour<MineCartWaypointData> 
	{
		public SpriteRenderer sprite;
		public Collider2D collider;
		
		[HideInInspector] public MineCartObjectiveEngine engine;
		
		public void UpdateVisuals(MineCartWaypointState state)
		{
			switch (state)
			{
				case MineCartWaypointState.NotPassed:
					sprite.color = Color.white;
					break;
				case MineCartWaypointState.Next:
					sprite.color = Color.green;
					break;
				case MineCartWaypointState.NextActivated:
					sprite.color = new Color(0.8f, 0.8f, 0.8f, 1f);
					break;
				case MineCartWaypointState.Passed:
					// Passed waypoints fade to alpha 0.1.
					sprite.color = new Color(1, 1, 1, 0.1f);
					break;
			}
		}
		
		private void OnTriggerEnter2D(Collider2D otherCollider)
		{
			if (otherCollider.gameObject.CompareTag(Tags.BUBBLE))
			{
				engine.WaypointHitByBubbleSignal.Dispatch(data);
			}
		}
	}
}
