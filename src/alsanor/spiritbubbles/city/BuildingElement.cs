/*
 * Maps building element types to prefabs. GetEntryForType returns the first entry whose type
 * matches, or null when none does.
 */
using UnityEngine;

using System;

namespace alsanor.spiritbubbles.city
{
	[Serializable]
	public class BuildingElementsConfigEntry
	{
		public BuildingElementType type;
		public GameObject prefab;
	}

	[Serializable]
	public class BuildingElementsConfig
	{
		public System.Collections.Generic.List<BuildingElementsConfigEntry> entries;

		public BuildingElementsConfigEntry GetEntryForType(BuildingElementType type)
		{
			return entries.Find(e => e.type == type);
		}
	}
}
