/*
 * Destroys every lifting balloon attached to each of the given grid nodes.
 */
namespace alsanor.spiritbubbles.gameplay
{
	public class DestroyConnectedLiftingBalloonsCommand : BaseNoAllocCommand
	{
		[Inject]
		public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

		public void Execute(System.Collections.Generic.List<GridNodeData> gridNodes)
		{
			for (var nodeIndex = 0; nodeIndex < gridNodes.Count; nodeIndex++)
			{
				var gridNode = gridNodes[nodeIndex];
				var attachedBalloonList = gridNode.attachedBalloons;
				// The loop ends because DestroyLiftingBalloonCommand removes each balloon from its
				// connected node's attachedBalloons list.
				while (attachedBalloonList.Count > 0)
				{
					_gameplayNoAllocCommands.DestroyLiftingBalloonCommand.Execute(attachedBalloonList[attachedBalloonList.Count - 1]);
				}
			}
		}
	}
}
