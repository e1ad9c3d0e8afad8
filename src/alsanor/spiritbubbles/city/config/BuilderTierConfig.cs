/*
 * Serializable records for a builder's tier path, and for a builder reward's type and building
 * path.
 */
using System;

namespace alsanor.spiritbubbles.city.config
{
	[Serializable]
	public class BuilderLocation
	{
		public TierPath tierPath;
	}

	[Serializable]
	public class BuilderTierConfig
	{
		public BuildingType type;
		public NodePath buildingPath;
	}
}
