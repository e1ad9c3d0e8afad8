/*
 * Handles a roadblock tap. After the selection sound, a built roadblock shows the already-built
 * dialog and an unbuilt one shows the roadblock build dialog; the returned coroutine completes
 * when that dialog flow does.
 */
using System.Collections;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.city
{
    public class SelectRoadblockCommand : BaseAsyncCommand
    {
        [Inject]
        public CommandFactory _commandFactory { private get; set; }
        [Inject]
        public CityModel _cityModel { private get; set; }

        public UnityEngine.Coroutine ExecuteAsync(NodePath nodePath)
        {
            return StartCoroutine(Run(nodePath));
        }

        IEnumerator Run(NodePath nodePath)
        {
            _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.City.MONUMENT_SELECTED);

            // Built state alone picks the dialog; unlike restaurants, no builder check is made
            // here.
            if (_cityModel.IsBuildingBuilt(nodePath))
            {
                yield return _commandFactory.Get<ShowModalDialogCommand<AlreadyBuiltDialogRoot>>()
                                            .ExecuteAsync(dialog => dialog.Configure(nodePath));
            }
            else
            {
                yield return _commandFactory.Get<ShowBuildDialogCommand<BuildRoadblockDialogRoot>>().ExecuteAsync(nodePath);
            }
        }
    }
}
