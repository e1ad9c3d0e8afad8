/*
 * Handles a factory tap. For a built factory, tapping the building collects its produced resources
 * and tapping the upgrade button opens the upgrade dialog; an unbuilt factory opens the build
 * dialog. Collection freezes the resource bar labels, runs the collect command, animates a
 * count-up from the factory's screen position with input locked, shows a plus label and then
 * unfreezes the labels.
 */
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay;

namespace alsanor.spiritbubbles.city
{
    public class SelectFactoryCommand : BaseAsyncCommand
    {
        [Inject]
        public CommandFactory _commandFactory { private get; set; }
        [Inject]
        public CityModel _cityModel { private get; set; }
        [Inject]
        public ICityEngine _cityEngine { private get; set; }
        [Inject]
        public IBlockInputEngine _blockInputEngine { private get; set; }
        [Inject]
        public AuxEnginesHolder _auxScenesHolder { private get; set; }

        public Coroutine ExecuteAsync(NodePath nodePath, BuildingSelectionType selectionType)
        {
            return StartCoroutine(Run(nodePath, selectionType));
        }

        IEnumerator Run(NodePath nodePath, BuildingSelectionType selectionType)
        {
            // Built state decides the branch first; selectionType is ignored for unbuilt
            // factories, which always show the build dialog.
            if (_cityModel.IsBuildingBuilt(nodePath))
            {
                switch (selectionType)
                {
                    case BuildingSelectionType.Building:
                        _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.SMALL_BUTTON_CLICK);
                        yield return _coroutineRunner.StartRoutine(CollectResources(nodePath));
                        break;

                    case BuildingSelectionType.UpgradeButton:
                        _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.City.FACTORY_SELECTED);
                        yield return _coroutineRunner.StartRoutine(ShowUpgradeDialog(nodePath));
                        break;

                    default:
                        // Only Building and UpgradeButton are handled for built factories; any
                        // other value throws.
                        throw new UnityException("Unknown selection type: " + selectionType);                      
                }
            }
            else
            {
                _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.City.FACTORY_SELECTED);
                yield return _coroutineRunner.StartRoutine(ShowUnbuiltDialog(nodePath));
            }
        }

        IEnumerator CollectResources(NodePath nodePath)
        {
            // The labels are frozen here and unfrozen at the end on both the empty and non-empty
            // branches, so the freeze and unfreeze calls stay paired.
            _commandFactory.Get<FreezeResourceBarLabelsCommand>().Execute();

            CollectFactoryResourcesCommand collectResourcesCommand = _commandFactory.Get<CollectFactoryResourcesCommand>();
            yield return collectResourcesCommand.ExecuteAsync(nodePath);

            // netResources is read only after the collect coroutine has finished.
            ResourceCollection collectedResources = collectResourcesCommand.netResources;
            if (!collectedResources.IsEmpty())
            {
                // Input stays locked for the whole count-up and is released afterwards with the
                // same token.
                BlockInputToken blockToken = _blockInputEngine.LockInput("CollectResources");
                // The engine is refreshed from the model before the building's screen rect is
                // taken, so the view reflects the collection.
                _cityEngine.UpdateCity(_cityModel);
                Rect factoryRect = _cityEngine.ScreenRectOfBuildingNode(nodePath);

                yield return _auxScenesHolder.resourceBarEngine.CountUpResources(collectedResources, factoryRect.center);
                Resource.Type factoryResourceType = _cityModel.GetFactoryResourceType(nodePath);
                // Only the amount of the factory's own resource type goes into the label. If 3 of
                // that type and 12 of another were collected, the label shows 3.
                int collectedAmount = collectedResources.GetAmountOfType(factoryResourceType);
                string plusString = L.Format(LocaKeys.GENERAL_plus_label, collectedAmount);
                _cityEngine.ShowInfoLabel(plusString, 1, nodePath);

                _blockInputEngine.UnlockInput(blockToken);
            }
            else
            {
                // An empty collection shows the empty-factory label instead, with no input lock
                // and no count-up.
                _cityEngine.ShowInfoLabel(L.Format(LocaKeys.CITY_factory_tap_empty_label), 1f, nodePath);
            }
            
            _commandFactory.Get<UnfreezeResourceBarLabelsCommand>().Execute();
        }

        IEnumerator ShowUpgradeDialog(NodePath nodePath)
        {
            yield return _commandFactory.Get<ShowBuildDialogCommand<UpgradeFactoryDialogRoot>>().ExecuteAsync(nodePath);
        }

        IEnumerator ShowUnbuiltDialog(NodePath nodePath)
        {
            yield return _commandFactory.Get<ShowBuildDialogCommand<BuildFactoryDialogRoot>>().ExecuteAsync(nodePath);
        }
    }
}
