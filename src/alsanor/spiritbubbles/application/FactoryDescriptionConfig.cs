/*
 * Asset mapping each resource type to a factory's building and blueprint sprites, found by linear
 * search.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace alsanor.spiritbubbles.application
{
    [Serializable]
    public class FactoryDescriptionConfigEntry
    {
        public Resource.Type type;
        public Sprite buildingSprite;
        public Sprite blueprintSprite;
    }

    public class FactoryDescriptionConfig : ScriptableObject, IFactoryDescriptionConfig
    {
        public List<FactoryDescriptionConfigEntry> entries;

        public FactoryDescriptionConfigEntry GetDescriptionForType(Resource.Type type) 
        {
            // Returns the first matching entry, or null when the type is missing.
            return entries.Find(e => e.type == type);
        }
    }
}
