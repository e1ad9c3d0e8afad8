/*
 * Serializable level node data: an objective type, a background id and per-tier settings. Each
 * tier has a level, a builder reward, tutorials and resource rewards that map colour groups to
 * resource types.
 */
using System;
using System.Collections.Generic;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.city.config
{
	[Serializable]
	public class LevelNodeConfig : BaseCityNodeConfig
	{
		public ObjectiveType objectiveType;
		public string backgroundId;
		public List<LevelTierConfig> tiers = new List<LevelTierConfig>();
	}

	[Serializable]
	public class LevelTierConfig
	{
		public string levelDefinitionName;
		public BuilderTierConfig builder;
		public ResourceRewards resourceRewards = new ResourceRewards();
		public List<TutorialName> tutorials = new List<TutorialName>();
	}

	[Serializable]
	public class ResourceRewards
	{
		public List<ResourceColorGroupMapping> mappings = new List<ResourceColorGroupMapping>();
	}

	[Serializable]
	public class ResourceColorGroupMapping
	{
		public Resource.Type resourceType;
		public ColorGroup colorGroup;
		/// <summary>
		/// Resources awarded for each dropped bubble of the colour group; the float allows
		/// fractional rates.
		/// </summary>
		public float resourcesPerDroppedBubble;
	}
}
