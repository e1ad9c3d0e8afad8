/*
 * Handles a restaurant tap with three outcomes: a built restaurant shows the already-built dialog,
 * enough builders opens the build dialog, and otherwise a dialog reports that builders are
 * missing. The checks run in that order, so a built restaurant never reaches the builder check.
 */
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay;

namespace alsanor.spiritbubbles.city
{
    public class SelectRestaurantCommand : BaseAsyncCommand
    {
        [Inject]
        public CommandFactory _commandFactory { private get; set; }
        [Inject]
        public CityModel _cityModel { private get; set; }

        public Coroutine ExecuteAsync(NodePath nodePath)
        {
            return StartCoroutine(Run(nodePath));
        }

        IEnumerator Run(NodePath nodePath)
        {
            _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.City.RESTAURANT_SELECTED);

            if (_cityModel.IsBuildingBuilt(nodePath))
            {
                yield return _commandFactory.Get<ShowModalDialogCommand<AlreadyBuiltDialogRoot>>()
                                            .ExecuteAsync(dialog => dialog.Configure(nodePath));
            }
            else if(_cityModel.HasEnoughBuildersForBuilding(nodePath))
            {
                yield return _commandFactory.Get<ShowBuildDialogCommand<BuildRestaurantDialogRoot>>().ExecuteAsync(nodePath);
            }
            else
            {
                // The builder type is looked up inside the configure callback, when the dialog is
                // set up, and is passed in together with the node path.
                yield return _commandFactory.Get<ShowModalDialogCommand<RestaurantNotEnoughBuildersDialogRoot>>()
                                            .ExecuteAsync(dialog =>
                                                              {
                                                                  BuildingType builderType = _cityModel.GetBuilderDependentConfig(nodePath).GetBuilderType();
                                                                  dialog.Configure(nodePath, builderType);
                                                              });
            }
        }
    }
}
