/*
 * Turns spikes collision events and the bottom sensor's spikes event into gameplay actions.
 * Bubbles and objective collectibles that touch spikes explode, lifting balloons are destroyed,
 * and spikes that reach the bottom are removed. Listeners are added on construction and removed on
 * deconstruction.
 */
namespace alsanor.spiritbubbles.gameplay
{
	using strange.extensions.mediation;
	using alsanor.spiritbubbles.foundation;
	using System.Collections.Generic;

	public class SpikesController : BaseController
	{
		[Inject]
		public GameplayNoAllocCommands _gameplayNoAllocCommands {  private get; set; }

		[Inject]
		public ISpikesEngine _spikesEngine { private get; set; }
		[Inject]
		public ILevelBottomSensorEngine _levelBottomSensorEngine { private get; set; }


		protected override void OnPostConstruct()
		{
			_spikesEngine.CollidesWithGridNodeSignal.AddListener(HandleGridNodeCollidesWithSpikes);
			_spikesEngine.CollidesWithLiftingBalloonSignal.AddListener(HandleLiftingBalloonCollidesWithSpikes);
			_levelBottomSensorEngine.SpikesTriggerSignal.AddListener(HandleSpikesReachedBottom);

		}

		protected override void OnDeconstruct()
		{
			_spikesEngine.CollidesWithGridNodeSignal.RemoveListener(HandleGridNodeCollidesWithSpikes);
			_spikesEngine.CollidesWithLiftingBalloonSignal.RemoveListener(HandleLiftingBalloonCollidesWithSpikes);
			_levelBottomSensorEngine.SpikesTriggerSignal.RemoveListener(HandleSpikesReachedBottom);
		}

		private void HandleGridNodeCollidesWithSpikes(GridNodeData gridNodeData)
		{
			if(IsGridNodeTypeAffectedBySpikes(gridNodeData))
			{
				// A node holding a bubble explodes only while it is on screen. A node with only a
				// collectible explodes wherever it is.
				if (gridNodeData.BubbleData == null || gridNodeData.isOnScreen)
				{
					// The reason is SpikesBlockedCannon when there is no bubble or the bubble is
					// not in the Grid state. A bubble still in Grid gives SpikesBlockedGrid.
					var reason = gridNodeData.BubbleData == null || gridNodeData.BubbleData.state != BubbleState.Grid
						? GridNodesExplosionReason.SpikesBlockedCannon
						: GridNodesExplosionReason.SpikesBlockedGrid;

					_gameplayNoAllocCommands.ExplodeGridNodesCommand.Execute(new ExplodeGridNodesEffectData(new List<GridNodeData>() { gridNodeData }, reason));
				}
			}
		}

		private void HandleLiftingBalloonCollidesWithSpikes(LiftingBalloonData liftingBalloon)
		{
			_gameplayNoAllocCommands.DestroyLiftingBalloonCommand.Execute(liftingBalloon);
		}

		private void HandleSpikesReachedBottom(SpikesData spikes)
		{
			_spikesEngine.RemoveSpikes(spikes);
		}

		/// <summary>
		/// Nodes with neither a bubble nor an objective collectible pass through untouched.
		/// </summary>
		private static bool IsGridNodeTypeAffectedBySpikes(GridNodeData gridNodeData)
		{
			return (gridNodeData.BubbleData != null || gridNodeData.ObjectiveCollectibleData != null);
		}
	}
}
