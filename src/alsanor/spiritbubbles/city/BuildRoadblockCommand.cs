/*
 * Builds a roadblock at a city node by applying a BuildRoadblockTransaction to the city model
 * inside the base asynchronous transaction command, tagged "build_roadblock" for tracking.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.city
{
    public class BuildRoadblockCommand : BaseCityTransactionAsyncCommand
    {

        protected override IEnumerator ExecuteTransactionAsync(NodePath nodePath)
        {
            _cityModel.ModifyCity(new BuildRoadblockTransaction(nodePath), _trackingData);
            yield break;
        }

        protected override string GetTransactionNameForTracking()
        {
            return "build_roadblock";
        }


        protected override void AddTrackingParametersBeforeTransaction(NodePath nodePath)
        {
            // Stores under "bldr_req" the number of builders the city model needs for the building
            // at this node, in the same tracking data the transaction receives.
            int amountOfBuilders = _cityModel.GetAmountOfBuildersNeededForBuilding(nodePath);
            _trackingData["bldr_req"] = amountOfBuilders;
        }
    }
}
