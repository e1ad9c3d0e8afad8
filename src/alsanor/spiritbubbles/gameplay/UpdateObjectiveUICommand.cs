/*
 * Sends the current objective type, progress and goal to the UI. It reads the model when called,
 * so it must run after progress changes.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
  public class UpdateObjectiveUICommand : BaseCommand
  { 
    [Inject]
    public ObjectivesModel _objectivesModel { private get; set; }
    [Inject]
    public GameplayUISignals _gameplayUISignals { private get; set; }
    
    public void Execute()
    {
      _gameplayUISignals.toUI.updateObjectiveProgress.Dispatch(_objectivesModel.objectiveType, _objectivesModel.progress, _objectivesModel.goal);
    }
  }
}
