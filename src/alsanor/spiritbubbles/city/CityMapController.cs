/*
 * Bridges the city engine's selection signals to commands: while the controller is constructed, it
 * hands each level or building tap to a freshly fetched command. Listeners are added in
 * OnPostConstruct and removed in OnDeconstruct, so the two lists must stay in step.
 */
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.city
{
    public class CityMapController : BaseCommandController
    {
        [Inject]
        public ICityEngine _cityEngine { private get; set; }

        protected override void OnPostConstruct()
        {
            _cityEngine.LevelSelectedSignal.AddListener(HandleLevelSelected);
            _cityEngine.BuildingSelectedSignal.AddListener(HandleBuildingSelected);
        }

        protected override void OnDeconstruct()
        {
            _cityEngine.LevelSelectedSignal.RemoveListener(HandleLevelSelected);
            _cityEngine.BuildingSelectedSignal.RemoveListener(HandleBuildingSelected);
        }

        void HandleLevelSelected(NodePath nodePath)
        {
            // The returned coroutine is not awaited, so this handler returns before the level flow
            // finishes.
            _commandFactory.Get<HandleLevelSelectedCommand>().ExecuteAsync(nodePath);
        }

        void HandleBuildingSelected(NodePath nodePath, BuildingSelectionType selectionType)
        {
            _commandFactory.Get<HandleBuildingSelectedCommand>().ExecuteAsync(nodePath, selectionType);
        }
    }
}
