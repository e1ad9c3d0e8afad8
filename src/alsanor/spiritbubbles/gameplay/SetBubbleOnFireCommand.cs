/*
 * Records the bubble as the fire-objective model's one bubble on fire, asks the bubbles engine to
 * attach fire to it and plays the torch sound. Setting a different bubble replaces the one
 * recorded before.
 */
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
  public class SetBubbleOnFireCommand : BaseCommand
  {
    [Inject]
    public FireObjectiveModel _fireObjectiveModel { private get; set; }

    [Inject]
    public IBubblesEngine _bubblesEngine { private get; set; }
    
    [Inject]
    public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

    public void Execute(BubbleData bubble)
    {
      _fireObjectiveModel.bubbleOnFire = bubble;
      _bubblesEngine.AttachFireToBubble(bubble);
      _gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.TORCH_LIT_BUBBLE, true);
    }
  }
}
