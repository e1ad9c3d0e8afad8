/*
 * Asset that maps each boost type to an icon, found by a linear search of its entry list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using alsanor.spiritbubbles.gameplay;

namespace alsanor.spiritbubbles.application 
{
    [Serializable]
    public class BoostDescriptionConfigEntry
    {
        public BoostType boostType;
        public Sprite icon;
    }


    public class BoostDescriptionConfig : ScriptableObject, IBoostDescriptionConfig
    {
        public List<BoostDescriptionConfigEntry> entries;

        public BoostDescriptionConfigEntry GetDescriptionForType(BoostType boostType) 
        {
            // Returns the first entry with that type, or null when none matches.
            return entries.Find(e => e.boostType == boostType);
        }
    }
}
