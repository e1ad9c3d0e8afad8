/*
 * Recomputes the highest lit, not destroyed flammable in the room at the head of the queue and
 * stores it as the scroll-blocking fire. The result is null when the queue is empty or no
 * flammable qualifies.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
  public class SetScrollBlockingLitFireCommand : BaseCommand
  {
    [Inject]
    public FireObjectiveModel _fireObjectiveModel { private get; set; }

    [Inject]
    public IFireObjectiveEngine _fireObjectiveEngine { private get; set; }
    
    public void Execute()
    {
      // Cleared first, so an empty queue leaves null rather than a flammable from an earlier room.
      _fireObjectiveModel.scrollBlockingLitFire = null;

      var room = _fireObjectiveModel.roomsQueue.Count <= 0 ? null : _fireObjectiveModel.roomsQueue.Peek();      
      if (room != null)
      {
        // Starting at 0 means only flammables above y 0 can be chosen. For example, lit flammables
        // at -2 and 3 give the one at 3, and if all are at 0 or below the result is null. On a
        // tie, the first one found is kept.
        var originYPosition = 0.0f;
        FireObjectiveFlammableData blocking = null;
        foreach (var flammable in room.flammables)
        {
          if (flammable.isLit && !flammable.isDestroyed)
          {
            var flammableYPosition = _fireObjectiveEngine.GetFlammableYPosition(flammable);
            if (flammableYPosition > originYPosition)
            {
              originYPosition = flammableYPosition;
              blocking = flammable;
            }
          }
        }
        _fireObjectiveModel.scrollBlockingLitFire = blocking;
      }
    }
  }
}
