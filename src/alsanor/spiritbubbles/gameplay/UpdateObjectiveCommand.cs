/*
 * Adds a non-negative delta to the current objective's progress, refreshes the objective UI and
 * dispatches objectiveStateChangedSignal. It throws if the given type is not the current objective
 * type.
 */
using UnityEngine;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
  public class UpdateObjectiveCommand : BaseCommand
  {
    [Inject]
    public ObjectivesModel _objectivesModel { private get; set; }

    [Inject]
    public GameplaySignals _gameplaySignals { private get; set; }

    [Inject]
    public CommandFactory _commandFactory { private get; set; }

    public void Execute(ObjectiveType type, int delta)
    {
      if (type != _objectivesModel.objectiveType)
      {
        throw new UnityException("Trying to update current objective with a wrong update type: " + type);
      }

      // Negative deltas become 0, so progress never drops here, though the UI update and signal
      // still fire.
      if (delta < 0)
      {
        delta = 0;
      }

      var newProgress = _objectivesModel.progress + delta;

      // Only Balloon objectives are clamped to the goal. For example, progress 9 with goal 10 and
      // delta 3 gives 10, while other types may go past the goal.
      if (_objectivesModel.objectiveType == ObjectiveType.Balloon)
      {
        newProgress = Mathf.Clamp(newProgress, 0, _objectivesModel.goal);
      }

      _objectivesModel.progress = newProgress;
      _commandFactory.Get<UpdateObjectiveUICommand>().Execute();

      _gameplaySignals.objectiveStateChangedSignal.Dispatch();
    }
  }
}
