/*
 * Unclogs turbines. For each turbine still clogged, it drops the turbine from its clogging
 * bubble's list, clears the link and tells the engine to start its fire.
 */
using System.Collections.Generic;
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
  public class UnclogTurbineCommand : BaseNoAllocCommand
  {
    [Inject] public ITurbineEngine _turbineEngine { private get; set; }
    public UnclogTurbineCommand ()
    {
    }

    public void Execute (List<TurbineData> turbinesToUnclog)
    {
      foreach (TurbineData turbine in turbinesToUnclog)
      {
        var cloggingBubble = turbine.cloggingBubble;
        // Turbines that are already unclogged are skipped, which keeps UnclogTurbine from being
        // called twice for them.
        if (cloggingBubble != null) {
          if (cloggingBubble.cloggedTurbines.Contains(turbine)) {
            cloggingBubble.cloggedTurbines.Remove(turbine);
          } else {
            throw new UnityException("Clogging bubble didn't actually registered clogging this turbine.");
          }
          turbine.cloggingBubble = null;

          _turbineEngine.Unclog(turbine);
        }
      }
    }
  }
}
