/*
 * Turns balloon events into gameplay effects. When a balloon enters the level bottom, its current
 * height becomes its minimum. When a grid bubble, or an iron bubble with neighbours, passes a
 * balloon's bottom sensor, that node is exploded as ObjectiveObstacleCleared and the balloon plays
 * its side flames. Listeners are added in OnPostConstruct and removed in OnDeconstruct, and the
 * two sets must match.
 */
using System.Collections.Generic;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
  public class ObjectiveBalloonController : BaseController
  {
    [Inject]
    public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }
    
    [Inject]
    public ILevelBottomSensorEngine _levelBottomSensorEngine { private get; set; }

    [Inject]
    public IObjectiveBalloonEngine _objectiveBalloonEngine { private get; set; }

    protected override void OnPostConstruct()
    {
      _levelBottomSensorEngine.ObjectiveBalloonTriggerSignal.AddListener(HandleObjectiveBalloonEntersLevelBottom);
      _objectiveBalloonEngine.IronBubblePassedBalloon.AddListener(HandleIronBubblePassedBalloon);
      _objectiveBalloonEngine.BubblePassedBalloon.AddListener(HandleBubblePassedBalloon);
    }

    protected override void OnDeconstruct()
    {
      _levelBottomSensorEngine.ObjectiveBalloonTriggerSignal.RemoveListener(HandleObjectiveBalloonEntersLevelBottom);
      _objectiveBalloonEngine.IronBubblePassedBalloon.RemoveListener(HandleIronBubblePassedBalloon);
      _objectiveBalloonEngine.BubblePassedBalloon.RemoveListener(HandleBubblePassedBalloon);
    }

    private void HandleObjectiveBalloonEntersLevelBottom(ObjectiveBalloonData objectiveBalloon)
    {
      // The engine locks the balloon's present height as a floor, and the balloon then pushes
      // itself back up above it.
      _objectiveBalloonEngine.EscapeLevelBottom(objectiveBalloon);
    }

    private void HandleIronBubblePassedBalloon(IronBubbleData data, ObjectiveBalloonData objectiveBalloon)
    {
      // An iron bubble with no adjacent nodes is left alone and no flames play.
      if (data.GridNodeData.adjacentNodes.Count > 0)
      {
        // The explode command takes a list, so the single node is wrapped in a one-element list.
        _gameplayNoAllocCommands.ExplodeGridNodesCommand.Execute(new ExplodeGridNodesEffectData(new List<GridNodeData>
        {
          data.GridNodeData
        }, GridNodesExplosionReason.ObjectiveObstacleCleared));
        _objectiveBalloonEngine.ShowSideFlameEffect(objectiveBalloon);
      }
    }
    
    private void HandleBubblePassedBalloon(BubbleData bubbleData, ObjectiveBalloonData balloonData)
    {
      // Only bubbles in the Grid state are exploded. Bubbles in any other state pass the sensor
      // without effect.
      if (bubbleData.state == BubbleState.Grid)
      {
        _gameplayNoAllocCommands.ExplodeGridNodesCommand.Execute(new ExplodeGridNodesEffectData(new List<GridNodeData>
        {
          bubbleData.GridNodeData
        }, GridNodesExplosionReason.ObjectiveObstacleCleared));
        _objectiveBalloonEngine.ShowSideFlameEffect(balloonData);
      }
    }
  }
}
