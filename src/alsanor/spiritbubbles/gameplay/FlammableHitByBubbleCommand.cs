/*
 * Handles a bubble touching a flammable. A lit flammable sets the last shot bubble on fire, and
 * the bubble on fire lights any unlit flammable it touches. Lighting a flammable marks and
 * animates it, plays a sound and adds one Fire objective step. It then checks room completion,
 * recomputes the scroll-blocking fire and lets each lit-fire logic block check its trigger.
 */
using UnityEngine;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
  public class FlammableHitByBubbleCommand : BaseCommand
  {
    [Inject]
    public FireObjectiveModel _fireObjectiveModel { private get; set; }

    [Inject]
    public IFireObjectiveEngine _fireObjectiveEngine { private get; set; }

    [Inject]
    public CommandFactory _commandFactory { private get; set; }
    
    [Inject]
    public LogicModel _logicModel { private get; set; }
    
    [Inject]
    public GameplayStateModel _gameplayStateModel { private get; set; }
    
    [Inject]
    public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

    public void Execute(FireObjectiveFlammableData flammable, BubbleData bubble)
    {
      // Only the last shot bubble can catch fire, and the bubbleOnFire test keeps fire from being
      // attached again to the bubble that already has it.
      if (bubble == _gameplayStateModel.lastShotBubble && flammable.isLit && _fireObjectiveModel.bubbleOnFire != bubble)
      {
        _commandFactory.Get<SetBubbleOnFireCommand>().Execute(bubble);
      }

      // The two branches exclude each other because both test isLit, which the first branch does
      // not change.
      if (!flammable.isLit && _fireObjectiveModel.bubbleOnFire == bubble)
      {
        LightUpFlammable(flammable);
      }
    }

    private void LightUpFlammable(FireObjectiveFlammableData flammable)
    {
      // isLit is set first because the room-completion and scroll-blocking commands below read it.
      flammable.isLit = true;
      _fireObjectiveEngine.ChangeFlammableLitStatus(flammable, /*animated*/true);
      _gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.BUBBLE_LIT_TORCH, true);

      _commandFactory.Get<UpdateObjectiveCommand>().Execute(ObjectiveType.Fire, 1);
      // Room completion runs before the scroll-blocking search, so when this flammable finishes a
      // room the search already looks at the next queued room.
      _commandFactory.Get<EvaluateRoomCompletionCommand>().Execute();
      _commandFactory.Get<SetScrollBlockingLitFireCommand>().Execute();
      
      LitFireLogicBlock litFireLogic;
      for (var i = 0; i < _logicModel.litFireLogics.Count; ++i)
      {
        litFireLogic = _logicModel.litFireLogics[i];
        litFireLogic.CheckForTrigger();
      }
    }
  }
}
