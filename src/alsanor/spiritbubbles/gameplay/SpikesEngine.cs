/*
 * Instantiates round or rectangular spikes prefabs from config, places them under this engine and
 * binds each view to the given data. Views report collisions back here, and the engine passes them
 * on through its two signals. Removal unbinds the view, starts a fading copy of its sprite and
 * then destroys the original.
 */
namespace alsanor.spiritbubbles.gameplay
{
	using UnityEngine;
	using alsanor.spiritbubbles.foundation;
	using alsanor.spiritbubbles.gameplay.config;
	using Alsanor.Signals;

	public class SpikesEngine : BaseEngine, ISpikesEngine
	{
		public struct CreateSpikesVO
		{
			public SpikesConfig spikesConfig;
			public SpikesData spikesData;

			public CreateSpikesVO(SpikesConfig spikesConfig, SpikesData spikesData)
			{
				this.spikesConfig = spikesConfig;
				this.spikesData = spikesData;
			}
		}

		public GameObject roundSpikesPrefab;
		public GameObject rectangularSpikesPrefab;
		public SpriteRemovalAnimatorBehaviour spriteRemovalAnimator;

		public Signal<GridNodeData> CollidesWithGridNodeSignal { get; private set; }
		public Signal<LiftingBalloonData> CollidesWithLiftingBalloonSignal { get; private set; }

		/// <summary>
		/// Both signals exist once the engine is constructed, so listeners can subscribe before any
		/// spikes are created.
		/// </summary>
		public SpikesEngine()
		{
			CollidesWithGridNodeSignal = new Signal<GridNodeData>();
			CollidesWithLiftingBalloonSignal = new Signal<LiftingBalloonData>();
		}

		public void CreateSpikes(CreateSpikesVO spikes)
		{
			SpikesData spikesData = spikes.spikesData;
			SpikesConfig spikesConfig = spikes.spikesConfig;

			GameObject prefab = null;
			switch (spikesConfig.type)
			{
				case SpikesConfig.Type.Round:
					prefab = Instantiate(roundSpikesPrefab);
					break;

				case SpikesConfig.Type.Rectangular:
					prefab = Instantiate(rectangularSpikesPrefab);
					break;

				// Any other type creates nothing and leaves the data unbound.
				default:
					break;
			}

			if (prefab)
			{
				prefab.transform.SetParent(transform);
				spikesConfig.transform.ApplyTo(prefab.transform);

				SpikesBehaviour behaviour = prefab.GetComponent<SpikesBehaviour>();
				// Each view calls back into this engine, so this reference must be set before the
				// view can report a collision.
				behaviour.spikesEngine = this;

				AttachBehaviourToData(spikesData, behaviour);
			}
		}

		public void RemoveSpikes(SpikesData spikes)
		{
			SpikesBehaviour behaviour = DetachDataBehaviour<SpikesData, SpikesBehaviour>(spikes);
			// The animator copies the renderer's sprite, tint and sorting at once, before the
			// original is destroyed, so the fade plays on a separate element.
			spriteRemovalAnimator.PlayRemovalAnimation(behaviour.spriteRenderer);
			behaviour.DestroyGameObject();
		}

		public void HandleGridNodeCollision(GridNodeData gridNodeData)
		{
			CollidesWithGridNodeSignal.Dispatch(gridNodeData);
		}

		public void HandleLiftingBalloonCollision(LiftingBalloonData data)
		{
			CollidesWithLiftingBalloonSignal.Dispatch(data);
		}
	}
}
