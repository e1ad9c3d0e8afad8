/*
 * Marks a grid node as being on screen and flags the gameplay state as dirty.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class GridNodeEnteredScreenCommand : BaseCommand
    {
        [Inject]
        public GameplayStateModel _gameplayStateModel { private get; set; }

        public void Execute(GridNodeData gridNode)
        {
            gridNode.isOnScreen = true;
            _gameplayStateModel.isDirty = true;
        }
    }
}
