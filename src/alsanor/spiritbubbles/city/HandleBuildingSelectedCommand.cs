/*
 * Routes a building tap to the command for that building's type and waits for it to finish. Only
 * the factory command receives the selection type; the other four take just the node path. A
 * breadcrumb with the node path is logged before the coroutine starts.
 */
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.city
{
    public class HandleBuildingSelectedCommand : BaseAsyncCommand
    {
        [Inject]
        public CommandFactory _commandFactory { private get; set; }
        [Inject]
        public CityModel _cityModel { private get; set; }

        public Coroutine ExecuteAsync(NodePath nodePath, BuildingSelectionType selectionType)
        {
            SBDebug.AddBreadcrumb("HandleBuildingSelected " + nodePath.ToString());
            return StartCoroutine(Run(nodePath, selectionType));
        }

        IEnumerator Run(NodePath nodePath, BuildingSelectionType selectionType)
        {
            BuildingType type = _cityModel.GetBuildingType(nodePath);

            switch (type)
            {
                case BuildingType.Monument:
                    yield return _commandFactory.Get<SelectMonumentCommand>().ExecuteAsync(nodePath);
                    break;

                case BuildingType.Restaurant:
                    yield return _commandFactory.Get<SelectRestaurantCommand>().ExecuteAsync(nodePath);
                    break;

                case BuildingType.Roadblock:
                    yield return _commandFactory.Get<SelectRoadblockCommand>().ExecuteAsync(nodePath);
                    break;

                case BuildingType.Trader:
                    yield return _commandFactory.Get<SelectTraderCommand>().ExecuteAsync(nodePath);
                    break;

                case BuildingType.Factory:
                    yield return _commandFactory.Get<SelectFactoryCommand>().ExecuteAsync(nodePath, selectionType);
                    break;

                default:
                    // A building type with no case here throws, ending the coroutine with an error
                    // instead of ignoring the tap.
                    throw new UnityException("Unsupported building type " + type + " selected!");
            }
        }
    }
}
