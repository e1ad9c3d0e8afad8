/*
 * Asset holding, for each building type, the sprites used to show it in several places, looked up
 * by linear search.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using alsanor.spiritbubbles.city;

namespace alsanor.spiritbubbles.application
{
	[Serializable]
	public class BuilderDescriptionConfigEntry
	{
		public BuildingType type;
		public Sprite icon;
		public Sprite missingIcon;
		public Sprite mapIcon;
		public Sprite pedestalIcon;
		public Sprite pedestalIconFaded;
	}

	public class BuilderDescriptionsConfig : ScriptableObject, IBuilderDescriptionsConfig
	{
		public List<BuilderDescriptionConfigEntry> entries;

		public BuilderDescriptionConfigEntry GetDescriptionForType(BuildingType type) 
		{
			// Gives the first matching entry, or null when the type has no entry.
			return entries.Find(e => e.type == type);
		}
	}
}
