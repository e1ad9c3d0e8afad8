/*
 * Each method returns true only when the tag equals one of a fixed set of Tags constants by
 * ordinary string equality; any other tag returns false.
 */
using Alsanor.Collection;

namespace alsanor.spiritbubbles.gameplay
{
	/// <summary>
	/// Helper to determine if GameObjects with certain tags share specific behaviours or should be handled equally.
	/// </summary>
	public static class TagsHelper
	{
		public static bool AllowsBubbleConnection(string tag)
		{
			// SENSOR and FLAMMABLE also appear in IsIgnoredByAimingLine.
			return tag == Tags.BUBBLE_PRE_COLLISION_TRIGGER || tag == Tags.SENSOR || tag == Tags.FLAMMABLE;
		}
		
		public static bool IsConnectableToGrid(string tag)
		{
			return tag == Tags.BUBBLE || tag == Tags.OBJECTIVE_COLLECTIBLE || tag == Tags.IRON_BUBBLE;
		}
		
		public static bool IsPowerUpExplosionTrigger(string tag)
		{
			// Same tags as IsConnectableToGrid plus SPIKE.
			return tag == Tags.BUBBLE || tag == Tags.IRON_BUBBLE || tag == Tags.OBJECTIVE_COLLECTIBLE || tag == Tags.SPIKE;
		}
		
		public static bool IsIgnoredByAimingLine(string tag)
		{
			return tag == Tags.SENSOR || tag == Tags.LIFTING_BALLOON || tag == Tags.FLAMMABLE
			       || tag == Tags.MINE_CART_WAYPOINT;
		}
		
		public static bool IsJumpingBombBouncer(string tag)
		{
			return tag == Tags.BOUNCER || tag == Tags.PIGEON_HOUSE;
		}
	}
}
