/*
 * Tears down turbines. Each one is removed from the turbine list of its mounting bubble and, if
 * still clogged, from its clogging bubble's list. Both links are nulled, and then the engine
 * destroys the scene object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
  public class DestroyTurbinesCommand : BaseNoAllocCommand
  {
    [Inject] public ITurbineEngine _turbineEngine { private get; set; }

    public DestroyTurbinesCommand ()
    {
    }

    public void Execute (List<TurbineData> turbines)
    {
      foreach (TurbineData turbine in turbines) {
        var connectedBubble = turbine.connectedBubble;
        if (connectedBubble.turbines.Contains(turbine)) {
          connectedBubble.turbines.Remove(turbine);
        } else {
          throw new UnityException("Connected bubble didn't actually registered this turbine.");
        }
        turbine.connectedBubble = null;

        var cloggingBubble = turbine.cloggingBubble;
        // A null clogging bubble means the turbine was already unclogged, so there is no
        // registration to remove.
        if (cloggingBubble != null) {
          if (cloggingBubble.cloggedTurbines.Contains(turbine)) {
            cloggingBubble.cloggedTurbines.Remove(turbine);
          } else {
            throw new UnityException("Clogging bubble didn't actually registered clogging this turbine.");
          }
          turbine.cloggingBubble = null;
        }

        _turbineEngine.Destroy(turbine);
      }
    }
  }
}
