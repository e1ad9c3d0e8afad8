/*
 * Spawns balloons from setup entries and relays each balloon's signals through three engine-wide
 * signals that carry the balloon's data instead of its behaviour. Each spawned balloon is parented
 * under the engine, placed by local position, linked to its data and kept in a list. The other
 * public methods look up a balloon's behaviour from its data, so they need Setup to have attached
 * that data first.
 */
using System.Collections.Generic;
using UnityEngine;
using alsanor.spiritbubbles.foundation;
using Alsanor.Signals;

namespace alsanor.spiritbubbles.gameplay
{
  public class ObjectiveBalloonEngine : BaseEngine, IObjectiveBalloonEngine
  {
    /// <summary>
    /// The prefab must carry an ObjectiveBalloonBehaviour, which Setup fetches with GetComponent.
    /// </summary>
    public GameObject balloonPrefab;
    
    public Signal<BubbleData, ObjectiveBalloonData> BubblePassedBalloon { get; private set; }
    public Signal<IronBubbleData, ObjectiveBalloonData> IronBubblePassedBalloon { get; private set; }
    public Signal<ObjectiveBalloonData, float> BalloonReachedNewHeight { get; private set; }
    
    private readonly List<ObjectiveBalloonBehaviour> _balloons = new List<ObjectiveBalloonBehaviour>();

    /// <summary>
    /// The signals are created in the constructor so that listeners such as
    /// ObjectiveBalloonController can subscribe before any balloon exists.
    /// </summary>
    public ObjectiveBalloonEngine()
    {
      BubblePassedBalloon = new Signal<BubbleData, ObjectiveBalloonData>();
      IronBubblePassedBalloon = new Signal<IronBubbleData, ObjectiveBalloonData>();
      BalloonReachedNewHeight = new Signal<ObjectiveBalloonData, float>();
    }

    public void ShowSideFlameEffect(ObjectiveBalloonData balloonData)
    {
      var balloonBehaviour = GetBehaviourFromData<ObjectiveBalloonBehaviour>(balloonData);
      balloonBehaviour.PlaySideFlameEffect();
    }

    public void Setup(SetupBalloonVO[] balloons)
    {
      foreach (var balloon in balloons)
      {
        var data = balloon.balloonData;
        var position = balloon.transformConfig.pos.ToVector3();

        var go = Instantiate(balloonPrefab);
        // The parent is set before localPosition, so the configured position is relative to the
        // engine's transform.
        go.transform.parent = transform;
        go.transform.localPosition = position;

        var behaviour = go.GetComponent<ObjectiveBalloonBehaviour>();
        AttachBehaviourToData(data, behaviour);
        
        _balloons.Add(behaviour);

        // The engine subscribes to each balloon's own signals and re-dispatches them from its
        // handlers below.
        behaviour.bubbleEntersBottomSensorSignal.AddListener(HandleBubbleEntersBalloonBottomSensor);
        behaviour.ironBubbleEnterBottomSensorSignal.AddListener(HandleIronBubbleEntersBalloonBottomSensor);
        behaviour.balloonReachedNewHeightSignal.AddListener(HandleBalloonReachedNewHeight);
      }
    }

    public void EscapeLevelBottom(ObjectiveBalloonData objectiveBalloon)
    {
      var behaviour = GetBehaviourFromData<ObjectiveBalloonBehaviour>(objectiveBalloon);
      behaviour.KeepCurrentHeightAtAnyCost();
    }

    public Vector3 GetBalloonPosition(ObjectiveBalloonData objectiveBalloonData)
    {
      var behaviour = GetBehaviourFromData<ObjectiveBalloonBehaviour>(objectiveBalloonData);
      // The returned position is local to the engine's transform, not a world position.
      return behaviour.transform.localPosition;
    }

    private void HandleBubbleEntersBalloonBottomSensor(BubbleData bubbleData, ObjectiveBalloonData balloonData)
    {
      BubblePassedBalloon.Dispatch(bubbleData, balloonData);
    }

    private void HandleIronBubbleEntersBalloonBottomSensor(IronBubbleData ironBubbleData, ObjectiveBalloonData balloonData)
    {
      IronBubblePassedBalloon.Dispatch(ironBubbleData, balloonData);
    }

    private void HandleBalloonReachedNewHeight(ObjectiveBalloonBehaviour balloon, float height)
    {
      // Converts the behaviour to its data so that listeners work only with data objects.
      BalloonReachedNewHeight.Dispatch(balloon.data, height);
    }

    /// <summary>
    /// Pairs a balloon's data with the transform config whose position Setup uses for placement.
    /// </summary>
    public struct SetupBalloonVO
    {
      public ObjectiveBalloonData balloonData;
      public config.TransformConfig transformConfig;
    }
  }
}
