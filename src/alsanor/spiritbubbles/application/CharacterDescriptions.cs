/*
 * Asset mapping each character type to a name key and a speech character id, searched linearly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace alsanor.spiritbubbles.application
{
	[Serializable]
	public class CharacterDescriptionsConfigEntry
	{
		public CharacterType type;
		public string nameKey;
		public string tutorialSpeechSpineCharacterId;
	}

	public class CharacterDescriptionsConfig : ScriptableObject, ICharacterDescriptionsConfig
	{
		public List<CharacterDescriptionsConfigEntry> entries;

		public CharacterDescriptionsConfigEntry GetDescriptionForType(CharacterType type)
		{
			// Returns the first matching entry, or null if the type is not listed.
			return entries.Find(e => e.type == type);
		}
	}
}
