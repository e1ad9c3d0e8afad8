/*
 * Asset mapping each objective type to its progress bar and menu icons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay.config
{
	[Serializable]
	public class ObjectiveDescription
	{
		public ObjectiveType type;
		public Sprite progressBarIcon;
		public Sprite menuIcon;
	}

	public class ObjectiveDescriptionsConfig : ScriptableObject
	{
		public List<ObjectiveDescription> descriptions;

		public ObjectiveDescription GetConfig(ObjectiveType type)
		{
			// The first matching description wins.
			var description = descriptions.Find(d => d.type == type);

			// Unlike the other description lookups, a missing type throws here instead of
			// returning null.
			if (description == null)
				throw new UnityException("Description not found for type: " + type);

			return description;
		}
	}
}
