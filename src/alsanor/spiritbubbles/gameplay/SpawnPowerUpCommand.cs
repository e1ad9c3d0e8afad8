/*
 * Template for spawning one power-up. Execute gathers candidate bubbles and passes them through
 * the filter list from GetSpawningFilters, each filter seeing the previous one's output. If any
 * remain, subclass hooks supply new PowerUpData, the chosen bubble and a direction. The power-ups
 * engine then spawns it, and the power-up is recorded on the bubble and in the level model.
 * HasSpawned reports whether the most recent Execute placed one.
 */
using System.Collections.Generic;
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
  public abstract class SpawnPowerUpCommand : BaseCommand
  {
    /// <summary>
    /// Set by each Execute and read in SpawnOnBubble to choose the spawn origin and whether the
    /// companion plays its animation.
    /// </summary>
    private bool _withCharacterAnimation;

    [Inject]
    public LevelModel _levelModel { private get; set; }

    [Inject]
    public GameplayStateModel _gameplayStateModel { protected get; set; }

    [Inject]
    public LogicModel _logicModel { private get; set; }

    [Inject]
    public IBubblesEngine _bubblesEngine { protected get; set; }

    [Inject]
    public IPowerUpsEngine _powerUpsEngine { private get; set; }

    [Inject]
    public ICompanionEngine _companionEngine { private get; set; }

    public bool HasSpawned { get; private set; }

    public void Execute(bool withCharacterAnimation = true)
    {
      _withCharacterAnimation = withCharacterAnimation;

      // Reset first, so a run that finds no candidate does not report an earlier spawn.
      HasSpawned = false;
      List<BubbleData> bubbles = GetFilteredSpawnCandidates();
      // Of the filters in this document, only NoPowerUpFilter can empty a non-empty list. The
      // others fall back to their input.
      if (bubbles.Count > 0)
      {
        SpawnAtLocation(bubbles);
      }
    }

    protected abstract PowerUpData CreatePowerUpData();

    protected virtual List<BaseSpawnPowerUpFilter> GetSpawningFilters()
    {
      List<BaseSpawnPowerUpFilter> result = new List<BaseSpawnPowerUpFilter>();
      // Subclasses call this base first, so these two filters run before their own.
      result.Add(new NoPowerUpFilter());
      result.Add(new NoHingeFilter());

      return result;
    }

    protected virtual PowerUpSpawningDirection GetDirectionForSpawn(BubbleData bubble)
    {
      return PowerUpSpawningDirection.None;
    }

    protected virtual BubbleData SelectBubbleFromFilteredResult(List<BubbleData> bubbles)
    {
      // Uniform pick; the int Random.Range excludes Count, so the index stays in range.
      return bubbles[Random.Range(0, bubbles.Count)];
    }

    private List<BubbleData> GetFilteredSpawnCandidates()
    {
      List<BubbleData> result = GetSpawnCandidates();

      List<BaseSpawnPowerUpFilter> filters = GetSpawningFilters();
      foreach (BaseSpawnPowerUpFilter filter in filters)
      {
        result = filter.GetFilterResult(result);
      }

      return result;
    }

    private List<BubbleData> GetSpawnCandidates()
    {
      List<GridNodeData> gridNodeDataSpawningCandidates = new List<GridNodeData>();
      // Candidates come first from the nodes each power-up attractor switch in the logic model
      // offers. Duplicates across switches are kept.
      foreach ( PowerUpAttractorSwitchBlock powerUpAttractorSwitchBlock in _logicModel.powerUpAttractorSwitches )
      {
        gridNodeDataSpawningCandidates.AddRange(powerUpAttractorSwitchBlock.GetAttractingGridNodes());
      }

      // Keeps only nodes holding a bubble that is completely on screen and has no power-up.
      List<BubbleData> result =
        gridNodeDataSpawningCandidates.FindAll(
          (gridNode) => gridNode.BubbleData != null &&  gridNode.BubbleData.isCompletelyOnScreen && gridNode.BubbleData.powerUp == null ).ConvertAll(
          (gridNode) => gridNode.BubbleData
          );

      // When no attractor offers a candidate, every completely on-screen bubble is used instead.
      // That list is not checked for power-ups here, so NoPowerUpFilter does it.
      return result.Count > 0 ? result : _gameplayStateModel.completelyOnScreenBubbles;
    }

    private void SpawnAtLocation(List<BubbleData> spawnCandidates)
    {
      PowerUpData powerUp = CreatePowerUpData();
      // Data is created before the bubble is chosen. For firecrackers, the direction is asked for
      // only afterwards, inside SpawnOnBubble.
      BubbleData pickedBubble = SelectBubbleFromFilteredResult(spawnCandidates);
      SpawnOnBubble(powerUp, pickedBubble);
    }

    private void SpawnOnBubble(PowerUpData powerUp, BubbleData bubble)
    {
      PowerUpSpawningLocationVO powerUpSpawningLocation = new PowerUpSpawningLocationVO
                                                          {
                                                            bubble = bubble,
                                                            direction = GetDirectionForSpawn(bubble),
                                                            launchPosition = _companionEngine.GetPowerUpLaunchPosition(),
                                                            origin = _withCharacterAnimation ? PowerUpSpawningOrigin.Character : PowerUpSpawningOrigin.Camera
                                                          };


      // Only the character route plays the companion's spawn animation; otherwise the origin is
      // the camera.
      if (_withCharacterAnimation)
      {
        _companionEngine.PlayCharacterAnimation(CompanionCharacterAnimation.Spawn);
      }

      _powerUpsEngine.SpawnPowerUp(powerUp, powerUpSpawningLocation);
      // Marking the bubble is what NoPowerUpFilter and the neighbour filters read on later spawns.
      bubble.powerUp = powerUp;
      _levelModel.powerUpDataList.Add(powerUp);

      HasSpawned = true;
    }
  }
}
