/*
 * Restaurant node config with a name, coin and resource rewards, and the builders it depends on,
 * reported as the Restaurant building type.
 */
using System;
using System.Collections.Generic;

namespace alsanor.spiritbubbles.city.config
{
	[Serializable]
	public class RestaurantNodeConfig : BaseCityNodeConfig, IBuildersDependentConfig
	{
		public string name;
		public int coinsReward;
		public List<Resource> resourceRewards = new List<Resource>();
		public List<BuilderLocation> builders = new List<BuilderLocation>();

		public ResourceCollection GetResourceRewards()
		{
			return new ResourceCollection(resourceRewards);
		}

		public NodePath GetPath()
		{
			return path;
		}

		public List<BuilderLocation> GetBuilders()
		{
			// Returns a copy of the builders list, so edits to it leave the config unchanged.
			return new List<BuilderLocation>(builders);
		}

		public BuildingType GetBuilderType()
		{
			return BuildingType.Restaurant;
		}
	}
}
