/*
 * Checks whether every flammable in the room at the head of the fire-objective queue is lit. If
 * so, it explodes the bubbles below that room's delimiter and dequeues the room, opening its
 * delimiter. Both steps act on the queue head, so the room that was checked is the one that gets
 * removed.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
  public class EvaluateRoomCompletionCommand : BaseCommand
  {
    [Inject]
    public FireObjectiveModel _fireObjectiveModel { private get; set; }

    [Inject]
    public IFireObjectiveEngine _fireObjectiveEngine { private get; set; }

    [Inject]
    public CommandFactory _commandFactory { private get; set; }
    
    public void Execute()
    {
      FireObjectiveRoom room = GetCurrentRoom();
      if (IsRoomComplete(room))
      {
        // The delimiter height is read while the room is still at the head, before MoveToNextRoom
        // dequeues it.
        _commandFactory.Get<ExplodeAllBubblesBelowHeightCommand>().Execute(room.delimiter.yPosition);
        MoveToNextRoom();
      }
    }

    private FireObjectiveRoom GetCurrentRoom()
    {
      FireObjectiveRoom room = null;
      if (_fireObjectiveModel.roomsQueue.Count > 0)
      {
        room = _fireObjectiveModel.roomsQueue.Peek();
      }
      return room;
    }
    
    /// <summary>
    /// An empty queue gives a null room, which counts as incomplete so nothing happens. A room with
    /// no flammables counts as complete.
    /// </summary>
    private static bool IsRoomComplete(FireObjectiveRoom room)
    {
      if (room == null)
      {
        return false;
      }

      var completed = true;
      foreach (var flammable in room.flammables)
      {
        if (!flammable.isLit)
        {
          completed = false;
          break;
        }
      }

      return completed;
    }

    private void MoveToNextRoom()
    {
      var room = _fireObjectiveModel.roomsQueue.Dequeue();
      _fireObjectiveEngine.ChangeDelimiterOpenStatus(room.delimiter, true);
    }
  }
}
