/*
 * Spikes view that forwards physics collisions to its engine. Grid-connectable objects pass their
 * grid node data, lifting balloons pass their balloon data, and anything else is ignored.
 */
namespace alsanor.spiritbubbles.gameplay
{
	using UnityEngine;
	using alsanor.spiritbubbles.foundation;

	public class SpikesBehaviour : DataBehaviour<SpikesData>
	{
		/// <summary>
		/// Set by SpikesEngine.CreateSpikes when the view is bound.
		/// </summary>
		[HideInInspector]
		public SpikesEngine spikesEngine;

		public SpriteRenderer spriteRenderer;

		public void OnCollisionEnter2D(Collision2D collision)
		{
			if (TagsHelper.IsConnectableToGrid(collision.gameObject.tag))
			{
				GridNodeBehaviour gridNodeBehaviour = collision.gameObject.GetComponent<GridNodeBehaviour>();
				// A grid node whose behaviour has no bound data is skipped.
				if (gridNodeBehaviour.data != null)
				{
					spikesEngine.HandleGridNodeCollision(gridNodeBehaviour.data);
				}
			}
			else if (collision.gameObject.CompareTag(Tags.LIFTING_BALLOON))
			{
				LiftingBalloonBehaviour liftingBalloon = collision.gameObject.GetComponent<LiftingBalloonBehaviour>();
				spikesEngine.HandleLiftingBalloonCollision(liftingBalloon.data);
			}
		}
	}
}
