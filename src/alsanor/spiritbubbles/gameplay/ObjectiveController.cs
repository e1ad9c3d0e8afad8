/*
 * Forwards each new height reported by the objective balloon engine to
 * UpdateObjectiveBalloonProgressCommand, ignoring which balloon sent it. The listener lives from
 * OnPostConstruct until OnDeconstruct.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class ObjectiveController : BaseCommandController
	{
		[Inject] public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }
		[Inject] public IObjectiveBalloonEngine _objectiveBalloonEngine { private get; set; }

		protected override void OnPostConstruct()
		{
			_objectiveBalloonEngine.BalloonReachedNewHeight.AddListener(HandleBalloonReachedNewHeight);
		}

		protected override void OnDeconstruct()
		{
			_objectiveBalloonEngine.BalloonReachedNewHeight.RemoveListener(HandleBalloonReachedNewHeight);
		}

		private void HandleBalloonReachedNewHeight(ObjectiveBalloonData balloonData, float height)
		{
			_gameplayNoAllocCommands.UpdateObjectiveBalloonProgressCommand.Execute(height);
		}
	}
}
