/*
 * Records what the player spent and earned at one building, plus factory state for factory
 * buildings. Merge combines two such records into a new record that keeps the larger of each
 * value.
 */
using System;
using UnityEngine;

namespace alsanor.spiritbubbles.application
{
    [Serializable]
    public class BuildingProgress
    {
        // Null when building is a construction site or a shop
        public FactoryProgress factoryProgress = null;
        public ResourceCollection resourcesSpent = new ResourceCollection();
        public ResourceCollection resourcesEarned = new ResourceCollection();

        /// <summary>
        /// Each field is maximised on its own, so the result can mix values from both inputs.
        /// Example: factory tiers 1 and 3 give tier 3, while the later lastTimeUsed may come from
        /// the other input.
        /// </summary>
        public static BuildingProgress Merge(BuildingProgress building1, BuildingProgress building2)
        {
            BuildingProgress result = new BuildingProgress();

            result.resourcesSpent = ResourceCollection.MergeWithMaximum(building1.resourcesSpent, building2.resourcesSpent);
            result.resourcesEarned = ResourceCollection.MergeWithMaximum(building1.resourcesEarned, building2.resourcesEarned);
            // The result has factory progress if either input does. A side without factory
            // progress counts as Common, tier 0 and DateTime.MinValue, so the other side's values
            // win unless its enum value is below Common.
            if (building1.factoryProgress != null || building2.factoryProgress != null)
            {
                result.factoryProgress = new FactoryProgress();
                Resource.Type resourceType1 = building1.factoryProgress == null ? Resource.Type.Common : building1.factoryProgress.resourceType;
                Resource.Type resourceType2 = building2.factoryProgress == null ? Resource.Type.Common : building2.factoryProgress.resourceType;
                result.factoryProgress.resourceType = (Resource.Type) Mathf.Max((int) resourceType1, (int) resourceType2);
                int upgradeTierIndex1 = building1.factoryProgress == null ? 0 : building1.factoryProgress.upgradeTierIndex;
                int upgradeTierIndex2 = building2.factoryProgress == null ? 0 : building2.factoryProgress.upgradeTierIndex;
                result.factoryProgress.upgradeTierIndex = Mathf.Max(upgradeTierIndex1, upgradeTierIndex2);
                DateTime time1 = (building1.factoryProgress == null) ? default(DateTime) : building1.factoryProgress.lastTimeUsed;
                DateTime time2 = (building2.factoryProgress == null) ? default(DateTime) : building2.factoryProgress.lastTimeUsed;
                result.factoryProgress.lastTimeUsed = time1 > time2 ? time1 : time2;
            }

            return result;
        }
    }
}
