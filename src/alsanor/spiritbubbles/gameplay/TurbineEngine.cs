/*
 * Owns the turbines' scene objects. Create spawns a pooled TurbineBehaviour at its bubble, binds
 * it to its data and connects its joints. Destroy disconnects the behaviour and returns it to the
 * pool, while Unclog and OnTurbineFall forward to the behaviours. Flame triggers dispatch the
 * nodes they touch on OnBubblePassedTurbineSignal, which Awake routes to HandleBubblePassedTurbine
 * to decide whether the node explodes.
 */
using System.Collections.Generic;
using Alsanor.Signals;
using Debug = UnityEngine.Debug;
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
  public class TurbineEngine : foundation.BaseEngine, ITurbineEngine
  {
    [Inject] public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

    public TurbinePool pool;

    public Signal<IGridNodeData> OnBubblePassedTurbineSignal = new Signal<IGridNodeData>();

    void Awake ()
    {
      OnBubblePassedTurbineSignal.AddListener(HandleBubblePassedTurbine);
    }

    public void Create (TurbineData turbine)
    {
      TurbineBehaviour behaviour = pool.Spawn(transform);
      BubbleBehaviour connectedBubble = GetBehaviourFromData<BubbleBehaviour>(turbine.connectedBubble);
      BubbleBehaviour cloggingBubble = GetBehaviourFromData<BubbleBehaviour>(turbine.cloggingBubble);

      behaviour.transform.position = connectedBubble.transform.position;
      // Attaching comes before ConnectBubble, because ConnectBubble reads the duration, force and
      // connected bubble from the behaviour's data.
      AttachBehaviourToData(turbine, behaviour);
      behaviour.ConnectBubble(connectedBubble, cloggingBubble);
      // The trigger needs the engine before anything enters the flame, because it dispatches on
      // this engine's signal.
      behaviour.turbineFlameTrigger.SetTurbineEngine(this);
    }

    public void Destroy (TurbineData turbine)
    {
      TurbineBehaviour behaviour = GetBehaviourFromData<TurbineBehaviour>(turbine);
      behaviour.Disconnect();

      pool.Despawn(behaviour);
    }

    public void Unclog(TurbineData turbineData)
    {
      TurbineBehaviour behaviour = GetBehaviourFromData<TurbineBehaviour>(turbineData);
      behaviour.UnclogTurbine();
    }

    public void OnTurbineFall(List<TurbineData> turbines)
    {
      foreach (TurbineData turbine in turbines)
      {
        var behaviour = GetBehaviourFromData<TurbineBehaviour>(turbine);
        behaviour.OnTurbineFall();
      }
    }

    private void HandleBubblePassedTurbine(IGridNodeData data)
    {
      var doesExplode = false;
      // Normal bubbles explode only while in the grid state, and iron bubbles only while they
      // still have adjacent nodes; any other node type never explodes.
      var bubbleData = data as BubbleData;
      if (bubbleData != null) {
        doesExplode = bubbleData.state == BubbleState.Grid;
      } else if (data is IronBubbleData) {
        doesExplode = data.GridNodeData.adjacentNodes.Count > 0;
      }

      // Only bubbles on screen will explode
      if (!data.GridNodeData.isOnScreen)
      {
        doesExplode = false;
      }

      if (doesExplode) {
        var bubbleAsList = new List<GridNodeData>();
        bubbleAsList.Add(data.GridNodeData);

        _gameplayNoAllocCommands.ExplodeGridNodesCommand.Execute(
          new ExplodeGridNodesEffectData(bubbleAsList, GridNodesExplosionReason.TurbineFire));
      }
    }
  }
}
