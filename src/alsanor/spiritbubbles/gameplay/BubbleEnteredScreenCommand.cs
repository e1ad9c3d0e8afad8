/*
 * Command that marks a bubble as on screen and sets the gameplay state's dirty flag so the change
 * is picked up.
 */
using ImmutableCollections;
using UnityEngine;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.utils;

namespace alsanor.spiritbubbles.gameplay
{
	public class BubbleEnteredScreenCommand : BaseCommand
	{
		[Inject]
		public GameplayStateModel _gameplayStateModel { private get; set; }
		
		public BubbleEnteredScreenCommand() { }

		public void Execute(BubbleData bubble)
		{
			bubble.isOnScreen = true;
			_gameplayStateModel.isDirty = true;
		}
	}
}
