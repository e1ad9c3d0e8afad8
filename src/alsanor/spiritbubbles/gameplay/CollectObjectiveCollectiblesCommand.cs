/*
 * For each given grid node that carries an objective collectible, starts a curved flying icon from
 * the collectible's screen position to the objective target on screen, then removes the node from
 * the grid. It also adds one to the Collectibles objective, destroys the collectible and plays a
 * collect sound. Nodes without collectible data are skipped.
 */
using System.Collections.Generic;
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
  public class CollectObjectiveCollectiblesCommand : UpdateGridNodesCommand
  {
    /// <summary>
    /// Duration passed to AnimateFlyingIcon for every collectible's flying icon.
    /// </summary>
    private const float EFFECT_DURATION = 0.6f;

    #region Dependencies
    
    [Inject]
    public IObjectiveCollectibleEngine _objectiveCollectibleEngine { private get; set; }
    
    [Inject]
    public IScrollingOverlayEffectsEngine _scrollingOverlayEffectsEngine { private get; set; }
    
    [Inject]
    public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }
    
    [Inject]
    public AuxEnginesHolder _auxScenesHolder { private get; set; }
    
    #endregion Dependencies

    public void Execute(List<GridNodeData> gridNodeList)
    {
      foreach (var node in gridNodeList)
      {
        if (node.ObjectiveCollectibleData != null)
        {
          var collectible = node.ObjectiveCollectibleData;

          var iconAnimator = _auxScenesHolder.flyingIconOverlayEngine;
          var iconToFly = _scrollingOverlayEffectsEngine.GetObjectiveCollectibleSprite();
          // Position and rotation must be read before DestroyCollectible, which detaches the
          // behaviour these lookups go through.
          var worldIconPosition = _objectiveCollectibleEngine.GetWorldPosition(collectible);
          // The world position is converted to a screen point so that both ends of the flight are
          // in the same screen space as the objective target.
          var iconStartPosition = _scrollingOverlayEffectsEngine.WorldToScreenPoint(worldIconPosition);
          var iconTargetPosition = _scrollingOverlayEffectsEngine.GetObjectiveTargetScreenPosition();
          var iconRotation = _objectiveCollectibleEngine.GetRotation(collectible);
          var effectDuration = EFFECT_DURATION;

          iconAnimator.AnimateFlyingIcon(FlyingIconOverlayRoot.SingleIconAnimationType.CurveFly, iconToFly, iconStartPosition, iconTargetPosition, iconRotation, effectDuration, 0f);

          DisconnectAndRemoveNode(node);
          // UpdateObjectiveCommand throws unless the current objective type is Collectibles, so
          // this command fits only Collectibles levels.
          _commandFactory.Get<UpdateObjectiveCommand>().Execute(ObjectiveType.Collectibles, 1);
          _objectiveCollectibleEngine.DestroyCollectible(node.ObjectiveCollectibleData);

          _gameplayNoAllocCommands.PlaySoundCommand.Execute(
            new PlaySoundCommand.Data().ConfigureAsSFX(
              Sounds.Gameplay.CUPCAKE_COLLECTED,
              1f,
              1f,
              1
            )
          );
        }
      }
    }
  }
}
