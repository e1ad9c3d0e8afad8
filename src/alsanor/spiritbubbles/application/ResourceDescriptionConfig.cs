/*
 * Asset mapping each resource type to its normal, gray and factory progress bar icons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace alsanor.spiritbubbles.application
{
	[Serializable]
	public class ResourceDescriptionConfigEntry
	{
		public Resource.Type type;
		public Sprite icon;
		public Sprite grayIcon;
		public Sprite factoryProgressBarIcon;
	}

	public class ResourceDescriptionConfig : ScriptableObject, IResourceDescriptionConfig
	{
		public List<ResourceDescriptionConfigEntry> entries;

		public ResourceDescriptionConfigEntry GetDescriptionForType(Resource.Type type) 
		{
			// Returns the first match, or null if the type is absent.
			return entries.Find(e => e.type == type);
		}
	}
}
