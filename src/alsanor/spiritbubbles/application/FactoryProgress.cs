using System;

namespace alsanor.spiritbubbles.application
{
    /// <summary>
    /// Factory progress should be stored under the same NodePath as buildingProgress
    /// </summary>
    [Serializable]
    public class FactoryProgress
    {
        /// <summary>
        /// Merging compares this field by the enum's integer value.
        /// </summary>
        public Resource.Type resourceType; 
        public int upgradeTierIndex;
        public DateTime lastTimeUsed;
    }
}
