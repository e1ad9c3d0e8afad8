/*
 * Looks up companion settings, such as fill-up speed, by the name of a power-up type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.gameplay.config
{
    [Serializable]
    public class CompanionConfig
    {
        public float fillUpSpeed;
    }

    [Serializable]
    public class CompanionsConfig : IConfig
    {
        public Dictionary<string, CompanionConfig> companions = new Dictionary<string, CompanionConfig>();

        public CompanionConfig ConfigForType(PowerUpType type)
        {
            CompanionConfig result = null;
            // Keys are the enum member names; an unknown type returns null instead of throwing.
            companions.TryGetValue(type.ToString(), out result);
            return result;
        }
    }
}
