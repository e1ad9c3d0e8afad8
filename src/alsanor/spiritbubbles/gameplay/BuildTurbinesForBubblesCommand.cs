/*
 * Turns each turbine entry of a level config into a TurbineData linked to two bubbles that already
 * exist: the bubble it is mounted on and the bubble that clogs it. The turbine engine then builds
 * the turbine's scene object. Bubble ids index referenceMap.createdBubbles, so the bubbles must be
 * created before this runs.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
  public class BuildTurbinesForBubblesCommand : foundation.BaseCommand
  {
    [Inject] public ITurbineEngine _turbineEngine {private get ; set ;}

    public BuildTurbinesForBubblesCommand ()
    {
    }

    public void Execute (config.LevelConfig levelConfig, LevelElementsReferenceMapping referenceMap)
    {
      var turbineConfigs = levelConfig.turbines;
      for (var i = 0; i < turbineConfigs.Count; i++) {
        var turbineConfig = turbineConfigs[i];

        var turbinesBubbleId = turbineConfig.referenceId;
        // A referenceId of -1 marks an unset link, and the level is rejected instead of being
        // indexed with it.
        if (turbinesBubbleId == -1) {
          throw new UnityException("Turbined bubble for turbine is not set");
        }
        var turbinesBubble = referenceMap.createdBubbles[turbinesBubbleId];

        var clogBubbleId = turbineConfig.cloggingBubble;
        if (clogBubbleId == -1) {
          throw new UnityException("Clogging bubble for turbine is not set");
        }

        var cloggingBubble = referenceMap.createdBubbles[clogBubbleId];
        var turbine = new TurbineData{
          turbineType = turbineConfig.type,
          duration = turbineConfig.duration,
          force = turbineConfig.force,
          connectedBubble = turbinesBubble,
          cloggingBubble = cloggingBubble,
        };

        // Both bubbles record the turbine before Create, which finds their behaviours through
        // these links.
        turbinesBubble.turbines.Add(turbine);
        cloggingBubble.cloggedTurbines.Add(turbine);
        _turbineEngine.Create(turbine);
      }
    }
  }
}
