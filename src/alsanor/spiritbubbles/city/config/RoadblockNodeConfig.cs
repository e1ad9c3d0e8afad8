/*
 * Roadblock node with a name and dependent builders, reported as the Roadblock building type
 * through the builder-dependent interface.
 */
using System;
using System.Collections.Generic;

namespace alsanor.spiritbubbles.city.config
{
	[Serializable]
	public class RoadblockNodeConfig : BaseCityNodeConfig, IBuildersDependentConfig 
	{
		public string name;
		public List<BuilderLocation> builders = new List<BuilderLocation>();

		public NodePath GetPath()
		{
			return path;
		}

		public List<BuilderLocation> GetBuilders()
		{
			// Returns a new copy of the list on each call.
			return new List<BuilderLocation>(builders);
		}

		public BuildingType GetBuilderType()
		{
			return BuildingType.Roadblock;
		}
	}
}
