/*
 * Loads the gameplay UI scene additively and completes once that load has finished.
 */
using System.Collections;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class LoadGameplayUICommand : AsyncCommand
	{
		[Inject]
		public CommandFactory _commandFactory {private get; set;}

		protected override IEnumerator Run()
		{
			yield return _commandFactory.Get<LoadSceneAdditiveCommand<GameplayUIRoot>>().ExecuteAsync();
		}
	}
}
