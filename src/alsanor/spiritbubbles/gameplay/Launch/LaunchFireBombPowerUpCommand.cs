/*
 * Fire bomb launch. After the activation animation, it lights the nearest unburnt bubble within 6
 * units of the power-up. Every 0.35 seconds it spreads to a next bubble, up to six in all, then
 * waits until every burn it started has finished. Each lit bubble gets a FireBombBurningEffectData
 * and explodes one second later unless already destroyed. _burningBubbles holds the nodes whose
 * burn is still pending, and it drives both the search for the next target and the final wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using alsanor.spiritbubbles.gameplay.Launch;

namespace alsanor.spiritbubbles.gameplay.Launch
{
  public class LaunchFireBombPowerUpCommand : BaseLaunchPowerUpCommand
  {
    private const float IGNITE_RANGE = 6f;
    private const int FIRE_COUNT = 6;
    private const float SPREAD_DELAY = 0.35f;
    private const float BURN_TIME = 1f;

    /// <summary>
    /// Nodes with a started, unfinished burn. Entries are removed by BurnBubbleRoutine or by the
    /// destroyed sweep in LaunchRoutine. At most FIRE_COUNT are ever added.
    /// </summary>
    private readonly List<GridNodeData> _burningBubbles = new List<GridNodeData>(FIRE_COUNT);

    [Inject]
    public IBubblesEngine _bubblesEngine { private get; set; }

    protected override IEnumerator LaunchRoutine()
    {
      yield return _powerUpsEngine.FireBombSubEngine.PlayActivation(PowerUpData.FireBombPowerUpData);

      Vector2 position = _powerUpsEngine.GetPowerUpPosition(PowerUpData);
      List<GridNodeData> surroundingGridNodes = _gridNodeEngine.FindGridNodesInArea(new CircularAreaVO
      {
        center = position,
        radius = IGNITE_RANGE
      });
      BubbleData closestBubble = FindClosestNotBurningBubble(position, surroundingGridNodes);

      if (closestBubble != null)
      {
        int counter = FIRE_COUNT;
        GridNodeData currentBubbleNode = closestBubble.GridNodeData;
        Vector2 lastBurnPosition = position;
        // The counter starts at 6 and drops after each burn, so burns 1 to 6 happen and the loop
        // exits at 0. The chain also ends early when no next node is found.
        while (currentBubbleNode != null && counter > 0)
        {
          _burningBubbles.Add(currentBubbleNode);
          BurnBubble(currentBubbleNode.BubbleData, lastBurnPosition);

          yield return new WaitForSeconds(SPREAD_DELAY);

          // Drops nodes whose bubble was already destroyed, so FindNextBubbleToBurn never spreads
          // from them.
          _burningBubbles.RemoveAll(node => node.BubbleData.state == BubbleState.Destroyed);

          // SPREAD_DELAY (0.35 s) is shorter than BURN_TIME (1 s), so the just-lit bubble's own
          // burn has not fired yet. If it is already destroyed, something else removed it, and the
          // chain stops.
          if (currentBubbleNode.BubbleData.state != BubbleState.Destroyed)
          {
            // The position of the bubble just lit becomes the origin that the next burn effect
            // starts from.
            lastBurnPosition = _bubblesEngine.GetBubblePosition(currentBubbleNode.BubbleData);
            currentBubbleNode = FindNextBubbleToBurn();
            --counter;
          }
          else
          {
            break;
          }
        }

        // The launch finishes only after every pending BurnBubbleRoutine has run and removed its
        // node.
        while (_burningBubbles.Count > 0)
        {
          yield return null;
        }
      }
    }

    /// <summary>
    /// Searches burning nodes from the newest to the oldest. For each node it first looks for any
    /// unburnt bubble beside it; failing that, it looks for the nearest unburnt bubble within 6
    /// units of it. It returns null when no burning node yields a target.
    /// </summary>
    private GridNodeData FindNextBubbleToBurn()
    {
      GridNodeData result = null;

      for (int i = _burningBubbles.Count - 1; i >= 0; i--)
      {
        List<GridNodeData> possibilities =
          _burningBubbles[i].adjacentNodes.FindAll(node => node.BubbleData != null && node.BubbleData.fireBombBurningEffect == null);
        if (possibilities.Count > 0)
        {
          result = possibilities.Any();
          break;
        }

        Vector3 position = _gridNodeEngine.GetGridNodePosition(_burningBubbles[i]);
        List<GridNodeData> surroundingNodes = _gridNodeEngine.FindGridNodesInArea(new CircularAreaVO
        {
          center = position,
          radius = IGNITE_RANGE
        });
        BubbleData closestBubble = FindClosestNotBurningBubble(position, surroundingNodes);
        if (closestBubble != null)
        {
          result = closestBubble.GridNodeData;
          break;
        }
      }

      return result;
    }

    /// <summary>
    /// Uses squared distance, which gives the same order as real distance without a square root.
    /// Empty nodes and bubbles that already carry a burning effect are skipped. On a tie the first
    /// node found is kept, and the result is null if there is no candidate.
    /// </summary>
    private BubbleData FindClosestNotBurningBubble(Vector2 position, List<GridNodeData> gridNodes)
    {
      BubbleData result = null;
      float bestDistance = -1f;

      foreach (GridNodeData gridNode in gridNodes)
      {
        BubbleData potentialBubble = gridNode.BubbleData;
        if (potentialBubble != null && potentialBubble.fireBombBurningEffect == null)
        {
          float distance = (position - _bubblesEngine.GetBubblePosition(potentialBubble)).sqrMagnitude;
          if (result == null || distance < bestDistance)
          {
            result = potentialBubble;
            bestDistance = distance;
          }
        }
      }

      return result;
    }

    private void BurnBubble(BubbleData bubbleData, Vector2 burnOrigin)
    {
      // Setting the effect first marks the bubble as burning, which both search methods check to
      // skip it.
      bubbleData.fireBombBurningEffect = new FireBombBurningEffectData
      {
        bubbleData = bubbleData
      };
      _powerUpsEngine.FireBombSubEngine.AddBurningEffectToBubble(bubbleData.fireBombBurningEffect, burnOrigin);

      StartCoroutine(BurnBubbleRoutine(bubbleData.fireBombBurningEffect.bubbleData));
    }

    private IEnumerator BurnBubbleRoutine(BubbleData bubbleData)
    {
      yield return new WaitForSeconds(BURN_TIME);

      // Skips the explosion for a bubble already destroyed. Its node is still removed below, so
      // the wait at the end of LaunchRoutine can finish.
      if (bubbleData.state != BubbleState.Destroyed)
      {
        _gameplayNoAllocCommands.ExplodeGridNodesCommand.Execute(new ExplodeGridNodesEffectData(
          new List<GridNodeData> { bubbleData.GridNodeData }, GridNodesExplosionReason.PowerUp));
      }

      _burningBubbles.Remove(bubbleData.GridNodeData);
    }
  }
}
