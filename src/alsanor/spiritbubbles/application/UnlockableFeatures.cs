/*
 * Defines string ids for unlockable features and maps each supported boost type to the feature
 * that gates it.
 */
using alsanor.spiritbubbles.gameplay;

namespace alsanor.spiritbubbles.application
{
	public static class UnlockableFeatures
	{
		public static readonly string RESOURCES = "RESOURCES";
		public static readonly string CONSTRUCTION_SITES = "CONSTRUCTION_SITES";
		public static readonly string TIERS = "TIERS";
		public static readonly string DAILY_CHALLENGE = "DAILY_CHALLENGE";
		public static readonly string REMOVE_HINGE_BOOST = "REMOVE_HINGE_BOOST";
		public static readonly string FIREBALL_BOOST = "FIREBALL_BOOST";
		public static readonly string BOMB_RUSH_BOOST = "BOMB_RUSH_BOOST";

		public static string GetFeatureForBoost(BoostType boostType)
		{
			// Only RemoveHinge, Fireball and BombRush have features; any other boost type throws,
			// so a new boost type needs its own case.
			switch(boostType)
			{
				case BoostType.RemoveHinge:
					return REMOVE_HINGE_BOOST;
				case BoostType.Fireball:
					return FIREBALL_BOOST;
				case BoostType.BombRush:
					return BOMB_RUSH_BOOST;
				default:
					throw new UnityEngine.UnityException("No game feature type assigned to boost type: "+boostType);
			}
		}
		/// <summary>
		/// Calls and their argument evaluation are removed unless SPIRIT_BUBBLES_CI is defined.
		/// </summary>
		[System.Diagnostics.Conditional("SPIRIT_BUBBLES_CI")]
		public static void CI_SanityCheckIfFeatureExists(string feature)
		{
		}
	}
}
